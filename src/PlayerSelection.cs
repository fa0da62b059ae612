/*
 * Lets the player choose one of four characters, stores the choice in GameData and returns to
 * MenuArcade. Four transparent toggles sit over the character pictures, in a group that cannot be
 * emptied. The saved choice is preselected when the screen opens.
 */
using com.ethereal.display.components;
using com.ethereal.util;
using com.ethereal.analytics;

public class PlayerSelection : IGui
{
	private EthToggleButtonGroup group;
    private EthComponentManager gui;
	
	public void Start(EthComponentManager gui) {
		this.gui = gui;
		
		gui.AddTexture("bg", -92, 0, "img:Screens/PlayerSelection/fondo");
	
		gui.AddButton("start", 259, 140, "img:Screens/PlayerSelection/start,audioClic:Audio/fx/button")
							.setFunction(clicBtn);
		
		group = new EthToggleButtonGroup( false );
		group.setCanUnselect( false );
		gui.AddTexture("char1",  32, 24, "img:Screens/PlayerSelection/1");
		gui.AddTexture("char2",  416, 18, "img:Screens/PlayerSelection/2");
		gui.AddTexture("char3",  32, 251, "img:Screens/PlayerSelection/3");
		gui.AddTexture("char4",  416, 249, "img:Screens/PlayerSelection/4");

		// The group index follows the order the toggles are added, not the digit in their names.
		// "2Player" at top left is index 0 and "1Player" at bottom right is index 3, and this
		// index is the value that gets stored.
		EthToggleButton tgpn = gui.AddToggleButton("2Player", -92, 0, "img:Screens/PlayerSelection/Transparent_Button,imgHover:Screens/PlayerSelection/Player_pressed");
		group.addToggleButton(tgpn);
		
		tgpn = gui.AddToggleButton("4Player", 335, 0, "img:Screens/PlayerSelection/Transparent_Button,imgHover:Screens/PlayerSelection/Player_pressed");
		group.addToggleButton(tgpn);
		
		tgpn = gui.AddToggleButton("3Player", -92, 240, "img:Screens/PlayerSelection/Transparent_Button,imgHover:Screens/PlayerSelection/Player_pressed");
		group.addToggleButton(tgpn);
		
		tgpn = gui.AddToggleButton("1Player", 335, 240, "img:Screens/PlayerSelection/Transparent_Button,imgHover:Screens/PlayerSelection/Player_pressed");
		group.addToggleButton(tgpn);

		// The saved index is applied straight to the group, so the stored value and this adding
		// order must agree.
		group.selectToggle( GameData.getInstance().getPlayerSelected() );

		gui.AddButton("start", 259, 140, "img:Screens/PlayerSelection/start").setFunction(clicBtn);
	}
	
	public void clicBtn(string txt) {
		if( txt == "start" ) {
			GameData.getInstance().setPlayerSelected( group.getSelectedIndex() );
			
			Util.gotoInteface(null, new MenuArcade(), gui, "TopDown");
			// Logs the same index after navigation to MenuArcade has been started.
			EthAnalytics.getInstance().LogEvent("Game", "PlayerSelection", "player selected", group.getSelectedIndex(), GameController.instance);
	       
		} else if( txt == "Back" ) {
			Util.gotoInteface(null, new MenuArcade(), gui, "TopDown");
		}
	}

	public void BackButtonPressed() {
		clicBtn("Back");
	}
	

}
