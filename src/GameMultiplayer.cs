/*
 * Runs local multiplayer for up to four players on one screen. The constructor maps each active
 * slot to its "User" object and a touch region. Start builds the game, pause, game-over and
 * countdown windows and picks the rules object from GameController.multiplayerType. restart places
 * the players and starts a countdown from 3; when onTimer ends it, the state switches to playing
 * and draw is forwarded to the mode. characterFallen is always forwarded to the mode, and public
 * getters expose labels, player objects and regions to it.
 */
using UnityEngine;
using com.ethereal.display.components;
using com.ethereal.util;
using EthUtils = com.ethereal.util.EthUtils;
using com.ethereal.ethAdSystem;
using com.ethereal.analytics;
using com.ethereal.util.ethTimer;
using com.ethereal.audio.ethAudio;

public class GameMultiplayer : IGame {
	/// <summary>
	/// Overwritten to 4 in the constructor; every array here has four slots.
	/// </summary>
	private int numUsers = 2;

	private Rect[] rectPlayers;
	/// <summary>
	/// Taken from GameController.activeUsers; slot i refers to the object named "User"+(i+2).
	/// </summary>
	public bool[] activeUsers;
	private GameObject[] usersGO;

	private const int STATE_IDLE = 0;
	private const int STATE_TIMER = 1;
	private const int STATE_PLAYING = 2;
	private const int STATE_GAME_OVER = 3;


	private EthLabel[] scoresLabelsGameOver;
	private EthLabel[] playersLabels;

	private IMultiplayerMode mode;

	/// <summary>
	/// Holds one of the STATE_ constants; draw forwards to the mode only in STATE_PLAYING.
	/// </summary>
	private int state;

	private EthComponentManager guiTimer;
	private EthComponentManager guiGame;

	private EthComponentManager guiGameOver;
	private EthComponentManager guiPause;
	private EthLabel labelTimer;


	public GameMultiplayer()
	{
		numUsers = 4;
		activeUsers = GameController.activeUsers;

		usersGO = new GameObject[4];

		rectPlayers = new Rect[numUsers];

		scoresLabelsGameOver = new EthLabel[4];
		playersLabels = new EthLabel[4];
		
		for(int i=0;i<numUsers;i++)
		{
			rectPlayers[i] = getRectUser(i);
			if(activeUsers[i])
			{
				// Slot 0 is "User2" and slot 3 is "User5". Inactive slots stay null, and restart
				// skips them.
				usersGO[i] = GameObject.Find("User"+(i+2));

			}else{
				usersGO[i] = null;
			}
		}
	

	}

	public void Start(EthComponentManager gui) {

		//-- Game
		guiGame = new EthComponentManager(gui);
		guiGame.AddTexture("Back", 215,-18,"img:Screens/HUD/Barra_arriba");
		guiGame.AddButton("Back",287,0,"img:Screens/HUD/Boton_pause_multiplayer,avoidMultitouchClick:false,audioClic:Audio/fx/button").setFunction(clicBtn);
		gui.AddWindow(guiGame);
		//-- Pause
		guiPause = new EthComponentManager(gui);
		guiPause.AddTexture("pauseBg", -92,0,"img:Screens/General/back_dialog");
		guiPause.AddButton("resume",  205,150,"img:Screens/General/Boton2,text:Resume,fontColor:1_1_1,fontSize:16,font:Fonts/badankadonk,offset:0_4,audioClic:Audio/fx/button").setFunction(clicBtn);
		guiPause.AddButton("restart",  205,210,"img:Screens/General/Boton2,text:Restart,fontColor:1_1_1,fontSize:16,font:Fonts/badankadonk,offset:0_4,audioClic:Audio/fx/button").setFunction(clicBtn);
		guiPause.AddButton("quit",  205,270,"img:Screens/General/Boton2,text:Quit,fontColor:1_1_1,fontSize:16,font:Fonts/badankadonk,offset:0_4,audioClic:Audio/fx/button").setFunction(clicBtn);
		
		gui.AddWindow(guiPause);
		guiGameOver = new EthComponentManager(gui);
		
		guiGameOver.AddTexture("bg", -92,0,"img:Screens/General/back_dialog");
		guiGameOver.AddLabel("GAME OVER",340,130,"fontColor:0.19_0.10_0.07,fontSize:28,font:Fonts/badankadonk");
		
		guiGameOver.AddButton("restart", 130,354,"img:Screens/HUD/GameOver/Boton,text:Restart,fontColor:1_1_1,fontSize:16,font:Fonts/badankadonk,offset:2_4,audioClic:Audio/fx/button").setFunction(clicBtn);
		guiGameOver.AddButton("ok", 345,354,"img:Screens/HUD/GameOver/Boton,text:Menu,fontColor:1_1_1,fontSize:16,font:Fonts/badankadonk,offset:2_4,audioClic:Audio/fx/button").setFunction(clicBtn);
		
		// One name row and one score row per slot, 30 units apart, starting at 150.
		for(int i=0;i<numUsers;i++)
		{
			playersLabels[i] = guiGameOver.AddLabel("Player1",220,150+i*30,"fontColor:0.19_0.10_0.07,fontSize:24,font:Fonts/badankadonk");
			scoresLabelsGameOver[i] = guiGameOver.AddLabel(""+60*i,496,150+i*30,"fontColor:0.19_0.10_0.07,fontSize:24,font:Fonts/badankadonk");
		}
		gui.AddWindow(guiGameOver);
		
		EthAnalytics.getInstance().LogEvent("Game","MultiplayerType","MultiplayerType",GameController.multiplayerType,GameController.instance);
		
		// The mode must exist before restart runs, since restart ends with mode.restart.
		switch(GameController.multiplayerType)
		{
			case GameController.MULTIPLAYER_FIRST_POINTS:
			mode = new MultiplayerFirstPoints(this);
			break;
			case GameController.MULTIPLAYER_LAST_MAN:
			mode = new MultiplayerLastMan(this);
			break;
			case GameController.MULTIPLAYER_POINTS_1MINUTE:
			mode = new MultiplayerMorePoints(this);
			break;
		}
		
		
		
		
		
		// guiTimer and labelTimer must exist before restart, which shows the countdown and writes
		// "3" to the label.
		guiTimer = new EthComponentManager(gui);
		labelTimer = guiTimer.AddLabel("3",340,200,"fontColor:1_1_1,fontSize:200,font:Fonts/badankadonk");
		gui.AddWindow(guiTimer);

		guiTimer.visible = false;
		guiGameOver.visible = false;

		restart();



	}

	/// <summary>
	/// Sets the user's pressed state on each call. In the Windows editor, mouse buttons 0, 1 and 2
	/// stand in for User2, User3 and User4, and any other name is never pressed. On devices the
	/// user is pressed if any touch falls in its region.
	/// </summary>
	public void checkMovementPlayer(User user, Rect rect) 
	{
		Vector2 posInScreen;
		bool inTouch = false;

		if(Application.platform== RuntimePlatform.WindowsEditor)
		{
			switch(user.name)
			{
				case "User2":
					user.pressedUser(Input.GetMouseButton(0));
					break;
				case "User3":
					user.pressedUser(Input.GetMouseButton(1));
					break;
				case "User4":
					user.pressedUser(Input.GetMouseButton(2));
					break;
				default:
					user.pressedUser(false);
					break;
			}
		}else{
			for(int i=0;i<Input.touchCount;i++)
			{
				// Touch positions have their origin at the bottom left, so y is flipped against
				// Screen.height before scaling to the design size the regions use.
				posInScreen = convertToCoords(Input.GetTouch(i).position.x,Screen.height-Input.GetTouch(i).position.y);
				if(posInScreen != Vector2.zero && rect.Contains(posInScreen))
				{
					user.pressedUser(true);
					inTouch = true;
					break;
				}
			}
			if(!inTouch)
			{
				user.pressedUser(false);
			}
		}

	}

	public void draw() 
	{
		switch(state)
		{
			case STATE_PLAYING:
				mode.draw();
			break;
		}
	}

	public void destroy()
	{
		GameObject[] objects = GameObject.FindGameObjectsWithTag("ObjectsCreated");
		for(int i=0;i<objects.Length;i++)
		{
			Object.Destroy(objects[i]);
		}

		guiTimer.removeAllComponents();
		guiGame.removeAllComponents();
		guiGameOver.removeAllComponents();
		guiPause.removeAllComponents();
		
		PowerUpManager.instance.stopManager();
	}

	public void onTimer(object obj)
	{
		// The countdown value lives only in the label text. Each tick goes 3, 2, 1, and the tick
		// that reaches 0 hides the countdown, enters play and starts power-ups, leaving the hidden
		// label at "1". restart writes "3" back before the next countdown.
		int value = EthUtils.Eth.toInt (labelTimer.text);
		value--;
		if(value == 0)
		{
			state = STATE_PLAYING;
			guiTimer.visible = false;
			PowerUpManager.instance.startManager();
		}
		else{
			labelTimer.text = ""+value;
		}
	}

	public void gameOver(int[] scores)
	{

		state = STATE_GAME_OVER;
		GameController.instance.setGameOver(true);
		PowerUpManager.instance.stopManager();

		guiGameOver.visible = true;

	}

	/// <summary>
	/// fromStart is true only from Start, where players are positioned without respawning. The
	/// restart button passes false to respawn each present player first. Power-ups stay stopped
	/// until the countdown ends.
	/// </summary>
	public void restart(bool fromStart=true)
	{
		User user;
		for(int i=0;i<numUsers;i++)
		{
			if(usersGO[i]!=null)
			{
				if(!fromStart)
				{
					user= (User)usersGO[i].GetComponent("User");
					user.spawnCharacter(true);
				}
				usersGO[i].transform.position = new Vector3(GameController.posCharactersMultiplayerX[i],GameController.posYUser,GameController.posCharactersMultiplayerZ[i]);
			}

		}

		guiGameOver.visible = false;
		guiPause.visible = false;
		
		PowerUpManager.instance.stopManager();
		
		state = STATE_TIMER;
		guiTimer.visible = true;
		labelTimer.text = "3";
		new EthTimer(1000,onTimer,null,3);
		GameController.instance.setGameOver(false);
		GameController.instance.setPause(false);
		mode.restart();
	}

	/// <summary>
	/// Touch regions in design units, 320 high, with a 60-unit gap between the halves. Columns span
	/// 0 to 450 and 510 to 990. Slot 0 is bottom right, 1 top left, 2 left starting at y 320, and 3
	/// top right.
	/// </summary>
	private Rect getRectUser(int numUser)
	{
		int heightPlayer = 320;
		float midMargin = 30;
		float midWidth = 480;
		switch(numUser)
		{
			case 0:
				return new Rect(midWidth+midMargin,Character.SCREEN_HEIGHT-heightPlayer,midWidth,heightPlayer);
			case 1:
				return new Rect(0,0,midWidth-midMargin,heightPlayer);
			case 2:
				return new Rect(0,heightPlayer,midWidth-midMargin,heightPlayer);
			case 3:
				return new Rect(midWidth+midMargin,0,midWidth,heightPlayer);
			default:
				return new Rect(0,0,Screen.width,Screen.height);
		}
	}

	private Vector2 convertToCoords(float x, float y)
	{
		// Scales a screen pixel position to design units, so the screen's right edge maps to
		// SCREEN_WIDTH whatever the device resolution.
		return new Vector2(Character.SCREEN_WIDTH*x/Screen.width,Character.SCREEN_HEIGHT*y/Screen.height);
	}

	public Rect[] getRectPlayers()
	{
		return rectPlayers;
	}

	public void characterFallen(Character character, bool isBot)
	{
		mode.characterFallen(character,isBot);
	}

	public GameObject getUserGO(int index)
	{
		return usersGO[index];
	}


	public EthComponentManager getGuiGame() {
		return guiGame;
	}
	
	public EthComponentManager getGuiGameOver() {
		return guiGameOver;
	}
	

	public void clicBtn(string itemName)
	{
		switch(itemName)
		{
		case "restart":
			restart(false);
			break;
			case "Back":
				// Pause is ignored during the countdown or when already paused.
				if(!guiTimer.visible && !guiPause.visible){
					guiPause.visible = true;
					GameController.instance.setPause(true);
				}
			break;
			case "resume":
				guiPause.visible = false;
				GameController.instance.setPause(false);
			break;
			case "quit":
				// The dialog reports back through this method, so its "ok" reaches the case below.
				ManejadorVentanas.getInstance().showOkCancelDialog("Quit","Are you sure you want to quit this game?",false,false,clicBtn,",fontSize:32");
			break;
			case "ok":
				destroy();
				GameController.instance.returnFromGame(true,1);
			break;
			
		}
		
		
	}

	/// <summary>
	/// Coins have no effect in this mode beyond a log line.
	/// </summary>
	public void coinTaken()
	{
		Debug.Log("cogio coin");
	}

	public EthLabel[] getScoresLabelsGameOver()
	{
		return scoresLabelsGameOver;
	}

	public EthLabel[] getPlayersLabels()
	{
		return playersLabels;
	}
}
