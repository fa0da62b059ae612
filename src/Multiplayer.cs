/*
 * Runs the multiplayer lobby, where up to four players join by tapping a corner, pick one of four
 * pets and can leave again with a close button. Four arrays indexed by slot 0–3 hold each slot's
 * tap button, tap texture, sub-window, toggle group, chosen pet and active flag. clicBtn sends tap
 * clicks to createPlayerSelection, whose pet toggles call selectPlayer and whose close button
 * calls cancelJoin. Start passes the chosen arrays to GameController and moves to MultiplayerType
 * once at least two slots are filled.
 */
using com.ethereal.display.components;
using com.ethereal.util;
public class Multiplayer : IGui
{
	
	private EthButton[] buttonsTap;
	
  	private EthTexture[] texturesTap;

  	private EthComponentManager[] components;

  	private EthToggleButtonGroup[] groups;
	
	/// <summary>
	/// Pet index for each slot; -1 marks a slot nobody has joined, and the start count checks for
	/// it.
	/// </summary>
	private int[] playersSelected;

	private bool[] activeUsers;
	
	private EthComponentManager gui;
	
	public void Start(EthComponentManager gui) {
		this.gui = gui;
		
		
		gui.AddTexture("bg", -92, 0, "img:Screens/PlayerSelection/fondo");
	
		components = new EthComponentManager[ 4 ];
		groups = new EthToggleButtonGroup[ 4 ];

		gui.AddButton("start", 263, 144,  "img:Screens/Multiplayer/start,audioClic:Audio/fx/button").setFunction(clicBtn);
		
		gui.AddButton("Back", 616, 6, "img:Screens/General/Bot_Atras,audioClic:Audio/fx/button")
							.setFunction(clicBtn);
		
		playersSelected = new int[ 4 ];
		activeUsers = new bool[ 4 ];
		
		// Each slot gets its own child window, so cancelJoin can clear one slot's panel with
		// removeAllComponents without touching the rest of the screen.
		for ( int i=0 ; i<4 ; i++ ) {
			components[ i ] = new EthComponentManager(gui);
			gui.AddWindow(components[i]);
			
			playersSelected[ i ] = -1;
			activeUsers[ i ] = false;
		}
		
		buttonsTap = new EthButton[ 4 ];
		texturesTap = new EthTexture[ 4 ];
		
		// Array indexes do not follow screen order: slot 1 is top left, 3 top right, 2 bottom left
		// and 0 bottom right. This matches the leading digit of the button names below, minus one.
		texturesTap[ 1 ] = gui.AddTexture("char1",  -45, 63, "img:Screens/Multiplayer/Tap_Tojoin");
		texturesTap[ 3 ] = gui.AddTexture("char2",  338, 63, "img:Screens/Multiplayer/Tap_Tojoin");
		texturesTap[ 2 ] = gui.AddTexture("char3", -45, 305, "img:Screens/Multiplayer/Tap_Tojoin");
		texturesTap[ 0 ] = gui.AddTexture("char4", 338, 305, "img:Screens/Multiplayer/Tap_Tojoin");

			
		buttonsTap[ 1 ] = gui.AddButton("2Player", -92, 0, "img:Screens/PlayerSelection/Transparent_Button")
							.setFunction(clicBtn);
		buttonsTap[ 3 ] = gui.AddButton("4Player", 335, 0, "img:Screens/PlayerSelection/Transparent_Button")
							.setFunction(clicBtn);
		buttonsTap[ 2 ] = gui.AddButton("3Player", -92, 240, "img:Screens/PlayerSelection/Transparent_Button")
							.setFunction(clicBtn);
		buttonsTap[ 0 ] = gui.AddButton("1Player", 335, 240, "img:Screens/PlayerSelection/Transparent_Button")
							.setFunction(clicBtn);
		
		
		gui.AddButton("Back", 616, 6, "img:Screens/General/Bot_Atras")
							.setFunction(clicBtn);

		gui.AddButton("start", 263, 144,  "img:Screens/Multiplayer/start").setFunction(clicBtn);

	}
	
	public void clicBtn(string txt) {
		if( txt == "start" ) {
			int count = 0;
			for( int i=0 ; i<4 ; i++ )
				if( playersSelected[ i ] != -1 )
					count++;
			
			// Counts every slot whose value is not -1. createPlayerSelection sets a joined slot to
			// 0 at once, so a player who joined but never touched a pet still counts. For example,
			// slots {-1, 0, 2, -1} give a count of 2 and the game goes on.
			if( count >= 2 ) {
				GameController.type = GameController.TYPE_MULTIPLAYER;
				GameController.numUsers = count;
				// Arrays are reference types, so GameController gets these same arrays rather than
				// copies.
				GameController.activeUsers = activeUsers;
				GameController.playersSelected = playersSelected;

			Util.gotoInteface(null, new MultiplayerType(), gui, "TopDown");
			} else {
				ManejadorVentanas.getInstance().showOkDialog("", "Sorry, to play there must be at least 2 players");
			}
		} else if( txt == "Back" ) {
			Util.gotoInteface(null, new Main(), gui, "TopDown");
			
		} else {
			
			// Tap button names start with their slot number, so "3Player" parses to 3 and hides
			// the tap button and texture at index 2 before the panel is built.
			int btn = int.Parse(txt.Substring(0,1));
			buttonsTap[ btn - 1 ].visible = false;
			texturesTap[ btn - 1 ].visible = false;
			createPlayerSelection(btn);
		}
	}
	
	/// <summary>
	/// Toggle names are the pet digit followed by the slot number, so "24" stores pet index 1 for
	/// slot index 3.
	/// </summary>
	public void selectPlayer(string txt) {
		int pet = int.Parse(txt.Substring(0,1));
		int user = int.Parse(txt.Substring(1));
		playersSelected[ user - 1 ] = pet - 1;
		activeUsers[ user - 1 ] = true;
	}
	
	/// <summary>
	/// Close button names start with the slot number. The slot's panel is cleared, the tap prompt
	/// is shown again and the slot goes back to -1, so it stops counting toward start.
	/// </summary>
	public void cancelJoin(string txt) {
		int user = int.Parse(txt.Substring(0,1));
		components[user-1].removeAllComponents();
		buttonsTap[ user - 1 ].visible = true;
		texturesTap[ user - 1 ].visible = true;
		
		playersSelected[ user - 1 ] = -1;
		activeUsers[ user - 1 ] = false;
	}
	
	/// <summary>
	/// Builds a 2×2 grid of pet toggles for the slot, each with a matching image named "slot_pet".
	/// They go inside the slot's own window and into a new toggle group that cannot be left empty.
	/// </summary>
	private void createPlayerSelection(int player) {
		EthComponentManager manager = components[player-1];
		manager.removeAllComponents();
		groups[ player - 1 ] = new EthToggleButtonGroup(false);
		groups[ player - 1 ].setCanUnselect(false);
		playersSelected[ player - 1 ] = 0;
		activeUsers[ player - 1 ] = true;
		
		// A negative tap-button x puts the panel at 0; otherwise the panel moves 75 to the right
		// of the button. An x of 335 gives 410, so the toggles land at 423 and 554.
		float x = buttonsTap[player -1].x < 0 ? 0 : buttonsTap[player -1].x + 75;
		manager.AddButton(player+"close", x + 99, buttonsTap[player -1].y + 90, "img:Screens/Multiplayer/cerrar")
								.setFunction(cancelJoin);
			
		EthToggleButton tgpn = manager.AddToggleButton("1"+player, x + 13, buttonsTap[player -1].y + 20, "img:Screens/Multiplayer/Circulo");
		tgpn.setFunction(selectPlayer);
		groups[player-1].addToggleButton(tgpn);
		manager.AddTexture("1"+player, x + 13, buttonsTap[player-1].y + 20, "img:Screens/Multiplayer/" + player + "_1");
		
		tgpn = manager.AddToggleButton("2"+player, x + 144, buttonsTap[player-1].y + 20, "img:Screens/Multiplayer/Circulo");
		tgpn.setFunction(selectPlayer);
		groups[player-1].addToggleButton(tgpn);
		manager.AddTexture("2"+player, x + 144, buttonsTap[player-1].y + 20, "img:Screens/Multiplayer/" + player + "_2");
		
		tgpn = manager.AddToggleButton("3"+player, x + 13, buttonsTap[player-1].y + 123, "img:Screens/Multiplayer/Circulo");
		tgpn.setFunction(selectPlayer);
		groups[player-1].addToggleButton(tgpn);		
		manager.AddTexture("3"+player, x + 13, buttonsTap[player-1].y + 123, "img:Screens/Multiplayer/" + player + "_3");
		
		tgpn = manager.AddToggleButton("4"+player, x + 144, buttonsTap[player-1].y + 123, "img:Screens/Multiplayer/Circulo");
		tgpn.setFunction(selectPlayer);		
		groups[player-1].addToggleButton(tgpn);
		manager.AddTexture("4"+player, x + 144, buttonsTap[player-1].y + 123, "img:Screens/Multiplayer/" + player + "_4");
		
		manager.AddButton(player+"close", x + 99, buttonsTap[player -1].y + 90, "img:Screens/Multiplayer/cerrar")
								.setFunction(cancelJoin);
		
	}
		
	public void BackButtonPressed() {
		clicBtn("Back");
	}
	

}
