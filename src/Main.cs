/*
 * Builds the title screen. It marks the game as being in the main screen, restores the selected
 * stage and menu character through GameController, and lays out buttons whose clicks all arrive in
 * clicBtn by name. clicBtn either starts play or the tutorial directly, posts a share, or clears
 * the main-screen flag and hands control to another IGui through Util.gotoInteface. The back key
 * opens a quit confirmation whose answer reaches respDialog.
 */
using UnityEngine;

using com.ethereal.display;
using com.ethereal.ethAdSystem;
using com.ethereal.social;
using com.ethereal.analytics;
using com.ethereal.display.components;



public class Main : IGui {

    private EthComponentManager gui;

    public Main() { }

    public void Start(EthComponentManager gui) {
		// This flag is set on every entry. Only the navigation branch of clicBtn clears it, so
		// Play, Help and Share leave it true.
		GameController.isInMain = true;
        this.gui = gui;
        GameController.instance.changeStage(GameData.getInstance().getStageSelected());
        GameController.instance.setCharacterInMenu();
		gui.AddTexture("bg", -92, -31, "img:Screens/Inicial/BarraArriba");
		gui.AddButton("Multiplayer", 0,0, "img:Screens/Inicial/Boton_morado,audioClic:Audio/fx/button").setFunction(clicBtn);
		gui.AddButton("Menu", 105,28, "img:Screens/Inicial/Boton_verde,audioClic:Audio/fx/button").setFunction(clicBtn);
		gui.AddButton("Conf", 450,37, "img:Screens/Inicial/Boton_fucsia,audioClic:Audio/fx/button").setFunction(clicBtn);
		gui.AddButton("Help", 576,3, "img:Screens/Inicial/Boton_amarillo,audioClic:Audio/fx/button").setFunction(clicBtn);
		gui.AddButton("Play", 260, 34, "img:Screens/Inicial/Boton_naranja,audioClic:Audio/fx/button").setFunction(clicBtn);

		// The Store button appears only when nothing has been bought. Without it, Share moves from
		// x 368 to x 245.
		if(!GameData.getInstance().getHasBought()) {
			gui.AddButton("Store", 107, 340, "img:Screens/General/Boton_cancel,fontSize:13,font:Fonts/badankadonk,offset:5_3,fontColor:1_1_1,text:Remove Ads,audioClic:Audio/fx/button").setFunction(clicBtn);
			gui.AddButton("Share", 368, 340, "img:Screens/General/BotShare,fontSize:13,font:Fonts/badankadonk,offset:5_3,fontColor:1_1_1,text:Share FB,audioClic:Audio/fx/button").setFunction(clicBtn);
		}else{
			gui.AddButton("Share", 245, 340, "img:Screens/General/BotShare,fontSize:13,font:Fonts/badankadonk,offset:5_3,fontColor:1_1_1,text:Share FB,audioClic:Audio/fx/button").setFunction(clicBtn);
		}
    }

	public void OnPostEvent (bool success, string msg) {}

    public void clicBtn(string txt) {
		// Play and Help hand off to GameController without swapping the interface, so this
		// screen's components stay as they are.
		if(txt == "Play"){
			GameController.instance.startGameHorde();
		}else if(txt == "Help"){
			GameController.instance.startGameTutorial("Menu");
		}
		else if(txt == "Share"){
			EthFacebook.GetInstance().PostFB("http://www.game.example/inappfb", "I'm playing Manotas and it's incredible!, you have to play it!", "http://www.studio.example", "Avoid to fall from the platforms and fight against creatures", "http://www.studio.example/fbResources00/share.png", OnPostEvent);
			// The share is logged right after the post call. OnPostEvent ignores the result, so
			// this event counts attempts rather than completed posts.
			EthAnalytics.getInstance().LogEvent("Game","ShareApp", "Share App", 1, GameController.instance);
		}else{
			GameController.isInMain = false;
			IGui nextInteface = null;
	        switch (txt) {
	            case "Multiplayer":
	                nextInteface = new Multiplayer();
	                break;
	            case "Menu":
					nextInteface = new MenuArcade();
	                break;
	            case "Conf":
	                nextInteface = new Settings();
	                break;
	            case "Store":
	                nextInteface = new Store();
	                ((Store)nextInteface).setLastInteface("Main");
	                break;

			}
			
        	Util.gotoInteface(null,nextInteface, gui, "TopDown"); 
		}
    }

    public  void BackButtonPressed() {
		ManejadorVentanas.getInstance().showOkCancelDialog("Exit", "Do you want to quit this game?", false, false, respDialog, ",fontSize:32");
    }

    /// <summary>
    /// Only the exact answer "ok" quits; any other response leaves the screen unchanged.
    /// </summary>
    public void respDialog(string text) {
        if (text == "ok") {
            Application.Quit();
        } 
    }
}
