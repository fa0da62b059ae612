/*
 * Runs the equipment shop screen with three scrolling columns of gloves, helmets and boots. Each
 * slot is a background texture (grey when not bought, red when bought, yellow when equipped) under
 * a toggle button named like "glove3". A click goes to clicBtn, which draws a halo and fills the
 * info panel with a description and a Buy or Equip button. Buying goes through askBuyItem (are
 * purchases in order?), then buyItem (money), then equipItem, which updates slot textures, stat
 * bars and GameData and calls clicBtn again to refresh the panel. The ad reward event is
 * subscribed in Start and dropped in openInterface before leaving.
 */
using UnityEngine;

using com.ethereal.display;
using com.ethereal.ethAdSystem;
using com.ethereal.analytics;
using com.ethereal.display.components;
using com.ethereal.util;
using EthUtils = com.ethereal.util.EthUtils;



public class MenuArcade : IGui {
	
	/// <summary>
	/// These three images are the slot backgrounds for the not-bought, bought and equipped states;
	/// Start, equipItem and the layout loop swap between them.
	/// </summary>
	private const string TEXTURE_NO_BOUGHT = "Screens/MenuArcade/Grey";
	private const string TEXTURE_BOUGHT = "Screens/MenuArcade/Red";
	private const string TEXTURE_EQUIPPED = "Screens/MenuArcade/Yellow";
	
	private EthComponentManager gui;
	/// <summary>
	/// scroll1 holds gloves, scroll2 helmets and scroll3 boots, matching the column labels at x 34,
	/// 107 and 182.
	/// </summary>
	private EthScroll scroll1;
	private EthScroll scroll2;
	private EthScroll scroll3;
	private EthToggleButtonGroup groupBoots;
	private EthToggleButtonGroup groupHelmets;
	private EthToggleButtonGroup groupGloves;
	
	private EthProgressBar progressBoots;
	private EthProgressBar progressHelmets;
	private EthProgressBar progressGloves;
	
	/// <summary>
	/// Index k holds the background of item number k+1 in each category, so equipItem can recolour
	/// a slot by item number.
	/// </summary>
	private EthTexture[] texturesHelmets;
	private EthTexture[] texturesGloves;
	private EthTexture[] texturesBoots;
	/// <summary>
	/// This is the selection halo currently shown in one of the scrolls. clicBtn removes it before
	/// drawing a new one, so at most one exists.
	/// </summary>
	private EthTexture haloTexture;
	
	private EthLabel moneyLabel;
	private int currentStrength;
	private int currentResistance;
	private int currentSpeed;
	private float currentMusic;
	private float currentEffect;
	/// <summary>
	/// This is a child window that holds the description panel. clicBtn empties it on every click
	/// before rebuilding it.
	/// </summary>
	private EthComponentManager info;
	/// <summary>
	/// This is assigned only when an unbought item is clicked, so it keeps the last unbought
	/// selection even after bought items are clicked. askBuyItem and buyItem both read it.
	/// </summary>
	private string itemToBuy;

	/// <summary>
	/// When set, Start opens the boot tutorial dialog and clicBtn follows up with the buy tutorial.
	/// showTutorialBuy clears it.
	/// </summary>
	public static bool isInTutorial = false;

	public MenuArcade() { }
	
	public void Start(EthComponentManager gui) {
		this.gui = gui;
		gui.AddTexture("bg",-92, 0, "img:Screens/MenuArcade/Fondo");
		
		groupBoots= new EthToggleButtonGroup(false);
		groupHelmets= new EthToggleButtonGroup(false);
		groupGloves= new EthToggleButtonGroup(false);
		groupBoots.setCanUnselect(true);
		groupHelmets.setCanUnselect(true);
		groupGloves.setCanUnselect(true);
		
		info = new EthComponentManager(gui);
		
		info.AddLabel("Buy or Equip an Item for getting better your character", 35, 373, "w:220,fontColor:0.31_0.06_0.04,fontSize:19,align:MiddleLeft,wrap:true,font:Fonts/DKPardesi");
		
		gui.AddWindow(info);
		
		scroll1 = gui.AddScroll("scroll2", 19,67, 72, 210, "img:Screens/Pets/scroll");
		scroll1.hideVerticalScrollbar = true;
		scroll2 = gui.AddScroll("scroll2", 95,67, 72, 210, "img:Screens/Pets/scroll");
		scroll2.hideVerticalScrollbar = true;
		scroll3 = gui.AddScroll("scroll2", 171,67, 72, 210, "img:Screens/Pets/scroll");
		scroll3.hideVerticalScrollbar = true;
		
		gui.AddLabel("Gloves", 34, 45, "w:50,fontColor:0.31_0.06_0.04,fontSize:10,align:MiddleCenter,font:Fonts/badankadonk");
		gui.AddLabel("Helmets", 107, 45, "w:50,fontColor:0.31_0.06_0.04,fontSize:10,align:MiddleCenter,font:Fonts/badankadonk");
		gui.AddLabel("Boots", 182, 45, "w:50,fontColor:0.31_0.06_0.04,fontSize:10,align:MiddleCenter,font:Fonts/badankadonk");
		
		// All three arrays are sized by the boot cost table, so every category is laid out with
		// the same number of items.
		texturesHelmets = new EthTexture[Constants.COST_BOOTS.Length];
		texturesGloves = new EthTexture[Constants.COST_BOOTS.Length];
		texturesBoots = new EthTexture[Constants.COST_BOOTS.Length];
		
		// Item names are 1-based, such as "glove1", while b is the 0-based row. Each row's y is
		// 59.2*b + 7, so the third item (b = 2) sits at 125.4. The texture is added before the
		// toggle button at the same spot so it draws behind it.
		for(int i = 1; i <= Constants.COST_BOOTS.Length; i ++){
			int b = i -1;
			string textureToUseGlove = GameData.getInstance().isItemBought("glove"+i) ? TEXTURE_BOUGHT : TEXTURE_NO_BOUGHT;
			texturesGloves[i-1] = scroll1.gui.AddTexture("glove"+i, 7, b*57.2f+2*b+7, "img:"+textureToUseGlove);
			EthToggleButton btn = scroll1.gui.AddToggleButton("glove"+i, 7, b*57.2f+2*b+7, "img:Screens/MenuArcade/Gloves/"+i+",audioClic:Audio/fx/button");
			btn.setFunction(clicBtn);
			groupGloves.addToggleButton(btn);
			
			string textureToUseHelmet = GameData.getInstance().isItemBought("helmet"+i) ? TEXTURE_BOUGHT : TEXTURE_NO_BOUGHT;
			texturesHelmets[i-1] = scroll2.gui.AddTexture("helmet"+i, 7, b*57.2f+2*b+7, "img:"+textureToUseHelmet);
			btn = scroll2.gui.AddToggleButton("helmet"+i, 7, b*57.2f+2*b+7, "img:Screens/MenuArcade/Helmets/"+i+",audioClic:Audio/fx/button");
			btn.setFunction(clicBtn);
			groupHelmets.addToggleButton(btn);
			
			string textureToUseBoots = GameData.getInstance().isItemBought("boot"+i) ? TEXTURE_BOUGHT : TEXTURE_NO_BOUGHT;
			texturesBoots[i-1] = scroll3.gui.AddTexture("boot"+i, 7, b*57.2f+2*b+7, "img:"+textureToUseBoots);
			btn = scroll3.gui.AddToggleButton("boot"+i, 7, b*57.2f+2*b+7, "img:Screens/MenuArcade/Boots/"+i+",audioClic:Audio/fx/button");
			btn.setFunction(clicBtn);
			groupBoots.addToggleButton(btn);
		}
		
		currentStrength = GameData.getInstance().getCurrentStrength();
		currentResistance = GameData.getInstance().getCurrentResistance();
		currentSpeed = GameData.getInstance().getCurrentSpeed();
		
		// GameData reports equipped numbers from 1, so 1 is subtracted to index the arrays. This
		// needs a value of at least 1.
		texturesGloves[GameData.getInstance().getNumGloveEquipped()-1].setTexture(TEXTURE_EQUIPPED, false);
		texturesHelmets[GameData.getInstance().getNumHelmetEquipped()-1].setTexture(TEXTURE_EQUIPPED, false);
		texturesBoots[GameData.getInstance().getNumBootEquipped()-1].setTexture(TEXTURE_EQUIPPED, false);
		
		gui.AddButton("FreeCoins", 170, 392, "img:Screens/MenuArcade/Free_Coins,audioClic:Audio/fx/button").setFunction(openInterface);
		gui.AddButton("GetCoins", 442, 10, "img:Screens/MenuArcade/Get_Coins,audioClic:Audio/fx/button").setFunction(openInterface);
		moneyLabel = gui.AddLabel("$"+GameData.getInstance().getMoney(), 517,41, "w:70,fontColor:1_1_1,fontSize:21,font:Fonts/badankadonk,align:MiddleRight,decorateColor:0.3_0.3_0.3");
		gui.AddButton("GoToStage", 291, 313, "w:124,h:128,img:Screens/MenuArcade/Worlds/"+(GameData.getInstance().getStageSelected()+1)+",audioClic:Audio/fx/button").setFunction(openInterface);
		gui.AddButton("GoToCharater", 417, 313, "w:132,h:124,img:Screens/PlayerSelection/"+(GameData.getInstance().getPlayerSelected()+1)+",audioClic:Audio/fx/button").setFunction(openInterface);
		gui.AddTexture("bg",548, 310, "w:135,h:135,img:Screens/Pets/Circulo_Pequeno");
		// Unity's integer Random.Range excludes the upper bound. With 4 unlocked pets it picks 1
		// to 4 for the pet image.
		int rand = Random.Range(1, GameData.getInstance().getAmountPetsUnlocked() + 1);
		gui.AddButton("GoToPets", 550, 312, "w:130,h:130,img:Screens/Pets/Big/"+rand+",audioClic:Audio/fx/button").setFunction(openInterface);
		gui.AddButton("Back", 616,6, "img:Screens/General/Bot_Atras,audioClic:Audio/fx/button").setFunction(openInterface);
	
		gui.AddLabel("Strength", 322,96, "w:70,fontColor:0.31_0.06_0.04,fontSize:16,align:UpperLeft,font:Fonts/badankadonk");
		progressGloves = gui.AddProgressBar("time", 318, 123, "w:349,h:25,img:Screens/MenuArcade/Cadena,value:0,max:100");
		// Strength and speed are rescaled by helpers, while resistance below is passed straight to
		// a bar with max 100; equipItem does the same.
		progressGloves.setValue(getGlovesValueProgress(currentStrength));
		
		gui.AddLabel("Resistance", 322,155, "w:70,fontColor:0.31_0.06_0.04,fontSize:16,align:UpperLeft,font:Fonts/badankadonk");
		progressHelmets = gui.AddProgressBar("time", 318, 181, "w:349,h:25,img:Screens/MenuArcade/Cadena,value:0,max:100");
		progressHelmets.setValue(currentResistance);
		
		gui.AddLabel("Speed", 322,219, "w:70,fontColor:0.31_0.06_0.04,fontSize:16,align:UpperLeft,font:Fonts/badankadonk");
		progressBoots = gui.AddProgressBar("time", 318, 243, "w:349,h:25,img:Screens/MenuArcade/Cadena,value:0,max:100");
		progressBoots.setValue(getBootsValueProgress(currentSpeed));
		
		// This stays subscribed while the screen is open, including during a FreeCoins video.
		// openInterface removes it on every exit path except FreeCoins.
		EthAdSystem.getInstance().OnVirtualCurrencyWon += OnVirtualCurrencyWon;
		
		if(isInTutorial){
			showTutorialBoot();
		}
	}
	
	
	private void showTutorialBoot() {	
		// This opens a full-screen overlay whose single button is configured under the name boot2.
		// Its response is routed to clicBtn.
		EthDialog dialog =gui.AddDialog("Tutorial", string.Empty, "w:854,h:480,img:Screens/Tutorial/shadowBoots,offsetButtonsY:-225,offsetButtonsX:-132,useBotText:false,widBtn:73,heiBtn:59,bot:boot2,imgboot2:empty");
		isInTutorial = true;
		dialog.setFunction(clicBtn);
	}
	
	/// <summary>
	/// The bar maps (value - first + 10) onto a span of (last - first + 10). With skills running
	/// from 10 to 50, the span is 50, the first item shows 20 and the last shows 100. The lowest
	/// item never shows an empty bar.
	/// </summary>
	private  int getBootsValueProgress(int value) {
		float maxVal = Constants.VALUE_SKILL_BOOTS[Constants.VALUE_SKILL_BOOTS.Length-1]-  Constants.VALUE_SKILL_BOOTS[0]+ 10;
		float x = (value - (Constants.VALUE_SKILL_BOOTS[Constants.VALUE_SKILL_BOOTS.Length-1] - maxVal))*100/maxVal;
		return (int) x;
	}
	
	/// <summary>
	/// This uses the same mapping as the boots helper but with the glove skill table.
	/// </summary>
	private  int getGlovesValueProgress(int value) {
		float maxVal = Constants.VALUE_SKILL_GLOVES[Constants.VALUE_SKILL_GLOVES.Length-1] -  Constants.VALUE_SKILL_GLOVES[0]+ 10;
		float x = (value - (Constants.VALUE_SKILL_GLOVES[Constants.VALUE_SKILL_GLOVES.Length-1] - maxVal))*100/maxVal;
		return (int) x;
	}
	
	
	/// <summary>
	/// Each call rebuilds the panel from scratch. It clears info, removes the old halo, parses the
	/// item number and draws the Buy, Equipped or Bought state.
	/// </summary>
	public void clicBtn(string txt) {
		info.removeAllComponents();
		int number;
		bool equipped = false;
		string desc = string.Empty;
		if(haloTexture != null){
			haloTexture.gui.removeComponent(haloTexture);
		}
		bool isBought = GameData.getInstance().isItemBought(txt);
		if(txt.StartsWith("boot")){
			// Only one character after the prefix is read, so "boot3" gives 3. Any name that does
			// not start with boot or glove is treated as a helmet with a six-letter prefix.
			number = int.Parse(txt.Substring(4,1));
			desc = Constants.DESC_BOOTS[number-1];
			equipped = GameData.getInstance().isEquippedBoot(txt);
			// The halo sits at x 0, just left of and 7 pixels above the item at (7, 59.2*(n-1) +
			// 7). toBack keeps it under the item's texture and button.
			haloTexture = scroll3.gui.AddTexture("halo",0, (number-1)*57.2f+2*(number-1), "img:Screens/MenuArcade/Halo");
			scroll3.gui.toBack(haloTexture);
		}else if(txt.StartsWith("glove")){
			number = int.Parse(txt.Substring(5,1));
			desc = Constants.DESC_GLOVES[number-1];
			equipped = GameData.getInstance().isEquippedGlove(txt);
			haloTexture = scroll1.gui.AddTexture("halo",0, (number-1)*57.2f+2*(number-1), "img:Screens/MenuArcade/Halo");
			scroll1.gui.toBack(haloTexture);
		}else{
			number = int.Parse(txt.Substring(6,1));
			desc = Constants.DESC_HELMETS[number-1];
			equipped = GameData.getInstance().isEquippedHelmet(txt);
			haloTexture = scroll2.gui.AddTexture("halo",0, (number-1)*57.2f+2*(number-1), "img:Screens/MenuArcade/Halo");
			scroll2.gui.toBack(haloTexture);
		}
		
		info.AddTexture("bg", 146, 307, "img:Screens/MenuArcade/Trozo_madera");
		info.AddLabel(desc, 33, 379, "w:119,fontColor:0.31_0.06_0.04,fontSize:19,align:MiddleLeft,wrap:true,font:Fonts/DKPardesi");
		
		if(!isBought){
			int cost = GameData.getInstance().getCostItem(txt);
			info.AddLabel("$"+cost, 178, 348, "w:80,fontColor:1_1_1,fontSize:16,align:MiddleCenter,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
			// The Buy button sends the player to askBuyItem, which works from itemToBuy rather
			// than the button text.
			info.AddButton("Buy", 155, 359, "img:Screens/MenuArcade/Trozo_madera2,text:Buy,fontColor:0_0_0,fontSize:12,font:Fonts/badankadonk,offset:0_3,audioClic:Audio/fx/button").setFunction(askBuyItem);
			itemToBuy = txt;
		}else if(equipped){
			info.AddLabel("Equipped", 178, 348, "w:80,fontColor:1_1_1,fontSize:13,align:MiddleCenter,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
		}else{
			info.AddLabel("Bought", 178, 348, "w:80,fontColor:1_1_1,fontSize:13,align:MiddleCenter,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
			// The button name is "Equip" plus the item, and equipItem strips those five letters to
			// get the item back.
			info.AddButton("Equip"+txt, 155, 359, "img:Screens/MenuArcade/Trozo_madera2,text:Equip,fontColor:0_0_0,fontSize:12,font:Fonts/badankadonk,offset:0_3,audioClic:Audio/fx/button").setFunction(equipItem);
		}
		
		// In the tutorial, clicking an item leads straight into the buy prompt overlay.
		if(isInTutorial){
			showTutorialBuy();
		}
	}
	
	private void showTutorialBuy() {	
		EthDialog dialog =gui.AddDialog("Tutorial", string.Empty, "w:854,h:480,img:Screens/Tutorial/shadowBuy,offsetButtonsY:-18,offsetButtonsX:-125,useBotText:false,widBtn:114,heiBtn:49,bot:boot2,imgboot2:empty");
		isInTutorial = true;
		// Pressing the overlay's button goes to askBuyItem for the item just selected.
		dialog.setFunction(askBuyItem);
		// Clearing the flag here means later clicks in clicBtn do not reopen the tutorial.
		isInTutorial = false;
	}
	
	public void equipItem(string txt) {
		// "Equipboot3" becomes "boot3".
		string valueItem = txt.Substring(5, txt.Length - 5);
		EthAnalytics.getInstance().LogEvent("Game","Equip", "equip "+valueItem, 1, GameController.instance);
		int numberToEquip;
		int valueItemEquipped;
		if(valueItem.StartsWith("boot")){
			numberToEquip = int.Parse(valueItem.Substring(4, 1));
			valueItemEquipped = Constants.VALUE_SKILL_BOOTS[numberToEquip-1];
			// The old slot is read from GameData before GameData.equipItem runs at the end.
			// Reversing that order would make it return the new number and leave the old slot
			// yellow.
			texturesBoots[GameData.getInstance().getNumBootEquipped()-1].setTexture(TEXTURE_BOUGHT, false);
			texturesBoots[numberToEquip-1].setTexture(TEXTURE_EQUIPPED, false);
			progressBoots.setValue(getBootsValueProgress(valueItemEquipped));
		}else if(valueItem.StartsWith("glove")){
			numberToEquip = int.Parse(valueItem.Substring(5, 1));
			valueItemEquipped = Constants.VALUE_SKILL_GLOVES[numberToEquip-1];
			texturesGloves[GameData.getInstance().getNumGloveEquipped()-1].setTexture(TEXTURE_BOUGHT, false);
			texturesGloves[numberToEquip-1].setTexture(TEXTURE_EQUIPPED, false);
			progressGloves.setValue(getGlovesValueProgress(valueItemEquipped));
		}else{
			numberToEquip = int.Parse(valueItem.Substring(6, 1));
			valueItemEquipped = Constants.VALUE_SKILL_HELMETS[numberToEquip-1];
			texturesHelmets[GameData.getInstance().getNumHelmetEquipped()-1].setTexture(TEXTURE_BOUGHT, false);
			texturesHelmets[numberToEquip-1].setTexture(TEXTURE_EQUIPPED, false);
			progressHelmets.setValue(valueItemEquipped);
		}
		
		GameData.getInstance().equipItem(valueItem);
		// Re-running clicBtn rebuilds the panel so the item now shows as Equipped.
		clicBtn(valueItem);
	}
	
	
	public void buyItem(string text) {
		if (text == "ok") {
			// A purchase that GameData refuses shows the not-enough-coins dialog. On success, the
			// panel, money label and analytics are updated and the item is equipped at once.
			if(GameData.getInstance().buyItem(itemToBuy)){
				clicBtn(itemToBuy);
				moneyLabel.text = "$"+GameData.getInstance().getMoney();
				EthAnalytics.getInstance().LogEvent("Game","buy", "buy "+itemToBuy, 1, GameController.instance);
				equipItem("Equip"+itemToBuy);
			}else{
				ManejadorVentanas.getInstance().showOkDialog("Error", "You don't have enough coins to buy this item");
			}
		} 
	}
	
	public void askBuyItem(string txt) {
		// The item is split into its type and last digit, so "glove3" gives "glove" and 3. It can
		// be bought only if "glove2" is already owned, which forces purchases in order.
		string typeItem = itemToBuy.Substring(0, itemToBuy.Length -  1);
		int number = EthUtils.Eth.toInt(itemToBuy.Substring(itemToBuy.Length - 1, 1));
		
		if(GameData.getInstance().isItemBought(typeItem+(number -1))){
			ManejadorVentanas.getInstance().showOkCancelDialog("Buy", "Do you want to buy this item?", false, false, buyItem, ",fontSize:32");
		}else{
			ManejadorVentanas.getInstance().showOkDialog("Error", "We're sorry!, You can't buy this item if you haven't bought the item before this");
		}
	}
	
	public void openInterface(string txt) {
		IGui nextInterface = null;
		switch (txt) {
		case "FreeCoins":
			// If no video is available, a 0 is logged and an error is shown; otherwise a 1 is
			// logged. Either way it returns without leaving, so the reward handler stays
			// subscribed.
			if(!EthAdSystem.getInstance().initVideo(GameController.instance)){
				EthAnalytics.getInstance().LogEvent("Game", "FreeCoins", "FreeCoins", 0, GameController.instance);
				ManejadorVentanas.getInstance().showOkDialog("Error", "We're sorry, there is not a video to show in this moment, try again later.");
			}else{
				EthAnalytics.getInstance().LogEvent("Game", "FreeCoins", "FreeCoins", 1, GameController.instance);
			}
			return;
		case "GetCoins":
			nextInterface = new Store();
			break;
		case "GoToStage":
			nextInterface = new Stage();
			break;
		case "GoToCharater":
			nextInterface = new PlayerSelection();
			break;
		case "GoToPets":
			nextInterface = new Pets();
			break;
		case "Back":
			nextInterface = new Main();
			break;
		}
		EthAdSystem.getInstance().OnVirtualCurrencyWon -= OnVirtualCurrencyWon;
		Util.gotoInteface(null,nextInterface, gui, "TopDown");
		
		if (txt == "GoToStage") {
            ((Stage)nextInterface).setLastInteface(null);
        }
	}
	
	private void OnVirtualCurrencyWon(int amount) {
		// -1 is ignored and 0 is rewarded as 3 coins, so a call with amount 0 adds 3 and updates
		// the money label.
		if(amount != -1){
			int valueToAdd = 0;
			if(amount == 0){
				valueToAdd = 3;
			}else{
				valueToAdd = amount;
			}
			GameData.getInstance().addMoney(valueToAdd);
			moneyLabel.setText("$"+GameData.getInstance().getMoney());
			ManejadorVentanas.getInstance().showOkDialog("Error", "Congrats!\nYou have earned "+valueToAdd+" coins");
		}
	}
	
	public  void BackButtonPressed() {
		// The hardware back key behaves exactly like the on-screen Back button and returns to
		// Main.
		openInterface("Back");
	}
}
