/*
 * Shows six stage worlds in a 3×2 grid, each locked until enough pets are unlocked. It works in
 * two modes set by lastInteface. When it is null, picking a stage only selects it, and Back stores
 * the stage in GameData and returns to MenuArcade. When it is set, picking a stage switches the
 * game to it, plays its music and starts play, while Back returns to MultiplayerType.
 */
using com.ethereal.display.components;
using com.ethereal.util;
using com.ethereal.analytics;
using com.ethereal.audio.ethAudio;

public class Stage : IGui
{
	private EthToggleButtonGroup group;
    private EthComponentManager gui;
    int currentPets;
    private EthToggleButtonGroup groupStage;
  
	public void Start(EthComponentManager gui) {
		this.gui = gui;
		
		currentPets = GameData.getInstance().getAmountPetsUnlocked();
		
		gui.AddTexture("bg", -92, 0, "img:Screens/Stage/Fondo");

		groupStage = new EthToggleButtonGroup( false );
		// Unselect is allowed by default; setLastInteface(null) turns it off.
		groupStage.setCanUnselect( true );
		
		
		
		gui.AddButton("Back", 616, 6, "img:Screens/General/Bot_Atras,audioClic:Audio/fx/button")
							.setFunction(clicBtn);

		// Cells are 232 wide and 221 tall, so for i = 4 (x = 1, y = 1) the circle lands at (244,
		// 241). Stage 0 is always open; stage i needs at least PETS_X_STAGE[i-1] unlocked pets.
		for( int i=0 ; i<6 ; i++ ) {
			int x = i%3, y = i/3;
			
			gui.AddTexture("circle", x*228+x*4-8+20, y*220+y*1 + 20, "img:Screens/Stage/circulo_blanco");
			gui.AddTexture("lock1", x*228+x*4-8+28, y*220+y*1 +25, "w:174,h:178,img:Screens/MenuArcade/Worlds/" + (i+1));
			if( i >= 1 && currentPets < Constants.PETS_X_STAGE[ i-1 ] ) {
				gui.AddTexture("circle2", x*228+x*4-8+20, y*220+y*1 +18, "w:194,h:197,img:Screens/Stage/Circulo_capa_negra");
				gui.AddLabel("Found Pets\n" + Constants.PETS_X_STAGE[ i-1 ] , x*228+x*4-8+38, y*220+y*1 +135, "w:157,wrap:true,fontColor:1_1_1,fontSize:21,font:Fonts/badankadonk,align:MiddleCenter,decorateColor:0.3_0.3_0.3");
			} else {
				EthToggleButton tgpn = gui.AddToggleButton("stage"+i, x*228+x*4-8+5, y*220+y*1 + 17,  "w:220,h:190,imgHover:Screens/Multiplayer/Circulo_pressed,img:Screens/PlayerSelection/Transparent_Button,audioClic:Audio/fx/button");
				tgpn.setFunction(clicBtn);
				groupStage.addToggleButton(tgpn);
			}
		}
		
		gui.AddTexture("tabla", 447, 0, "img:Screens/Stage/Trozo_Madera");

		gui.AddLabel(""+currentPets, 447+60, 41, "w:57,fontColor:1_1_1,fontSize:21,font:Fonts/badankadonk,align:MiddleCenter,decorateColor:0.3_0.3_0.3");

        gui.AddButton("Back", 616, 6, "img:Screens/General/Bot_Atras")
            .setFunction(clicBtn);
	}

    public void clicBtn(string txt) {
        if( txt == "Back" ) {
			if( lastInteface == null ) {
				// The stage number sent on is the index reported by groupStage, whose members are
				// only the unlocked stages that were added as toggles.
				int stageSelected = groupStage.getSelectedIndex();
				GameData.getInstance().setStageSelected(stageSelected);
				Util.gotoInteface(null, new MenuArcade(), gui, "TopDown");
				EthAnalytics.getInstance().LogEvent("Game", "Stage", "stage selected", stageSelected, GameController.instance);
			} else {
				Util.gotoInteface(null, new MultiplayerType(), gui, "TopDown");
			}
		} else {
			if( lastInteface != null ) {
				int stageSelected = groupStage.getSelectedIndex();
				GameController.instance.changeStage(stageSelected);
			
				EthAudio.getInstance(null).playMusic("Audio/Stages/" + stageSelected);
				GameController.instance.startGame();	
				EthAnalytics.getInstance().LogEvent("Play", "Multiplayer", "stage selected " + stageSelected, stageSelected, GameController.instance);
			}
		}
		
    }

	public void BackButtonPressed() {
		clicBtn("Back");
	}
	
  private string lastInteface;

  public Stage()  {
    lastInteface = null;
  }

  /// <summary>
  /// A null argument also stops the selection from being cleared and preselects the saved stage.
  /// This branch uses groupStage, which Start creates, so such a call must come after Start.
  /// </summary>
  public void setLastInteface(string lastInteface) {
    this.lastInteface = lastInteface;
    if(lastInteface == null){
      groupStage.setCanUnselect(false);

      groupStage.selectToggle(GameData.getInstance().getStageSelected());
    
    }
  }
}
