/*
 * The coin store screen. Start lays out a background, the balance, six pack buttons built from the
 * Constants pack tables, and Back, all wired to clicBtn. A pack click logs an analytics event and
 * starts an in-app purchase, whose result arrives in onPurchase, which credits the pack and
 * refreshes the balance. Back returns to the screen named by setLastInteface.
 */
using com.ethereal.display.components;
using com.ethereal.ethInAppPurchase;
using com.ethereal.analytics;

public class Store : IGui {

	private EthComponentManager gui;

	private EthLabel moneyLabel;

	private string lastInteface;

	public Store() {
		lastInteface = null;
	}

	public void setLastInteface(string lastInteface) {
		this.lastInteface = lastInteface;
	}

	public void Start(EthComponentManager gui) {
		this.gui = gui;

		gui.AddTexture("bg", -92, 0, "img:Screens/Store/Fondo");
		moneyLabel = gui.AddLabel("$"+GameData.getInstance().getMoney(), 517, 41, "w:70,fontColor:1_1_1,fontSize:21,font:Fonts/badankadonk,align:MiddleRight,decorateColor:0.3_0.3_0.3");

		for(int i = 0; i < Constants.IDS_INAPP_PURCHASE.Length; i++){
			// Three packs a row: pack i goes to column i%3 and row i/3, so i = 4 sits at (240,
			// 270).
			int x = i%3, y = i/3;
			gui.AddButton(Constants.IDS_INAPP_PURCHASE[i], x*200+40, y*190+80, "img:Screens/Store/Pack"+(i+1)+",text:"+Constants.COINS_X_ITEM_BOUGHT[i]+" coins,fontColor:1_1_1,fontSize:16,font:Fonts/badankadonk,audioClic:Audio/fx/button").setFunction(clicBtn);
		}

		gui.AddButton("Back", 616, 6, "img:Screens/General/Bot_Atras,audioClic:Audio/fx/button").setFunction(clicBtn);
	}

	public void clicBtn(string txt) {
		if(txt == "Back"){
			// Only "Main" leads back to Main; null, the default, or any other value leads to
			// MenuArcade.
			if(lastInteface == "Main"){
				Util.gotoInteface(null, new Main(), gui, "TopDown");
			}else{
				Util.gotoInteface(null, new MenuArcade(), gui, "TopDown");
			}
		}else{
			EthAnalytics.getInstance().LogEvent("Game", "Store", "buy "+txt, 1, GameController.instance);
			EthInAppPurchase.getInstance().purchase(txt, onPurchase);
		}
	}

	private void onPurchase(string id, bool paid) {
		if(paid){
			GameData.getInstance().inAppPurchaseDone(id);
			moneyLabel.setText("$"+GameData.getInstance().getMoney());
			ManejadorVentanas.getInstance().showOkDialog("Store", "Thank you! Your coins have been added and the ads removed");
		}else{
			ManejadorVentanas.getInstance().showOkDialog("Error", "The purchase was not made");
		}
	}

	public void BackButtonPressed() {
		clicBtn("Back");
	}
}
