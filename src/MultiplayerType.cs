/*
 * Lets the players pick one of three multiplayer game modes, then opens Stage in its multiplayer
 * form. The three modes are transparent toggles over the mode pictures, in one group that cannot
 * be emptied. The fourth corner is only a picture, with no toggle.
 */
using com.ethereal.display.components;
using com.ethereal.util;
using com.ethereal.analytics;

public class MultiplayerType : IGui
{
	private EthToggleButtonGroup group;
	private EthComponentManager gui;
	
	
	public void Start(EthComponentManager gui) {
		this.gui = gui;
		
		gui.AddTexture("bg", -92, 0, "img:Screens/PlayerSelection/fondo");
	
		gui.AddButton("start", 263, 144,  "img:Screens/Multiplayer/start,audioClic:Audio/fx/button").setFunction(clicBtn);
		
		gui.AddButton("Back", 616, 6, "img:Screens/General/Bot_Atras,audioClic:Audio/fx/button")
							.setFunction(clicBtn);
		
		
		gui.AddTexture("char1",  -22, 76, "img:Screens/MultiplayerType/First_ten");
		gui.AddTexture("char2",  364, 69, "img:Screens/MultiplayerType/Last_Man_Stading");
		gui.AddTexture("char3", -20, 331, "img:Screens/MultiplayerType/More_Points");
		
		group = new EthToggleButtonGroup( false );
		group.setCanUnselect( false );
	
		EthToggleButton tgpn = gui.AddToggleButton("1Type", -92, 0, "img:Screens/PlayerSelection/Transparent_Button,imgHover:Screens/PlayerSelection/Player_pressed,audioClic:Audio/fx/button");
		group.addToggleButton(tgpn);
		
		tgpn = gui.AddToggleButton("2Type", 335, 0, "img:Screens/PlayerSelection/Transparent_Button,imgHover:Screens/PlayerSelection/Player_pressed,audioClic:Audio/fx/button");
		group.addToggleButton(tgpn);
		
		tgpn = gui.AddToggleButton("3Type", -92, 240, "img:Screens/PlayerSelection/Transparent_Button,imgHover:Screens/PlayerSelection/Player_pressed,audioClic:Audio/fx/button");
		group.addToggleButton(tgpn);
		
		gui.AddTexture("4Type", 335, 240, "img:Screens/MultiplayerType/MoreGames");

		gui.AddButton("start", 263, 144,  "img:Screens/Multiplayer/start").setFunction(clicBtn);
		
		gui.AddButton("Back", 616, 6, "img:Screens/General/Bot_Atras")
							.setFunction(clicBtn);
	}
	
	public void clicBtn(string txt) {
		if( txt == "start" ) {
			// The group index, 0 to 2, follows the order the toggles were added: top left, top
			// right, bottom left.
			int gameModel = group.getSelectedIndex();
			GameController.multiplayerType = gameModel;
			Stage stage = new Stage();
			// Setting a non-null last interface puts Stage on its multiplayer path, where picking
			// a stage starts the game at once.
			stage.setLastInteface("MultiplayerType");
			Util.gotoInteface(null, stage, gui, "TopDown");
		} else if( txt == "Back" ) {
			// Back opens a new lobby, whose Start resets every slot to -1, so players must join
			// and choose again.
			Util.gotoInteface(null, new Multiplayer(), gui, "TopDown");
		}
	}
		
	public void BackButtonPressed() {
		clicBtn("Back");
	}
	

}
