/*
 * Runs the single-player horde mode. Start builds the HUD, pause and game-over windows, then
 * initGame and createHorde queue a wave of pets that createBot spawns one per timer tick.
 * characterFallen counts each thrown pet and builds the next, larger wave once currentBots reaches
 * zero; a player fall ends the run instead. gameOver fills the results panel, paces interstitials
 * and checks the stage-unlock index against the value saved at initGame to detect a newly unlocked
 * area. initGame resets the per-run fields, so a restart reuses the same windows instead of
 * rebuilding them.
 */
using UnityEngine;
using System.Collections;
using com.ethereal.display.components;
using com.ethereal.util;
using EthUtils = com.ethereal.util.EthUtils;
using com.ethereal.ethAdSystem;
using com.ethereal.analytics;
using com.ethereal.util.ethTimer;
using com.ethereal.audio.ethAudio;

public class GameHorde : IGame {

	
	/// <summary>
	/// Pets in the current wave that have not fallen yet, including queued ones not spawned; the
	/// wave ends only when this reaches zero.
	/// </summary>
	private int currentBots;
	/// <summary>
	/// Index into botsToCreate of the next pet createBot spawns.
	/// </summary>
	private int botsSpawned;
	/// <summary>
	/// Internal difficulty value. It starts at 3 and grows by 2 per wave, sets the wave's point
	/// budget (times 10) and is halved for display.
	/// </summary>
	private int currentLevel;


	private EthComponentManager guiGameOver;
	private EthComponentManager guiUnlock;
	
	private EthComponentManager guiPause;

	private EthComponentManager gui;
	/// <summary>
	/// Pet types for the current wave, added in pairs. The list instance also acts as the token
	/// that stops stale spawn timers.
	/// </summary>
	private ArrayList botsToCreate;

	/// <summary>
	/// Delay passed to EthTimer between consecutive spawns.
	/// </summary>
	private int timeSpawn = 40;

	private EthLabel coinsLevelLabel;
	private EthLabel coinsTotalLabel;
	

	
	private EthLabel currentPetsLabel;
	private EthLabel levelPetsLabel;
	private EthLabel nextPetsLabel;
	private EthTexture stageText;

	private EthLabel nextLevelLabel;
	private EthLabel tipStage;

	private EthLabel coinsHUD;
	private EthLabel levelHUD;
	/// <summary>
	/// Stage index from getNextStageToUnlock at the start of the run, so gameOver can tell whether
	/// this run unlocked a new one.
	/// </summary>
	private int currentUnlock;

	/// <summary>
	/// Coins picked up in this run only; the HUD shows the saved total instead.
	/// </summary>
	private int currentCoins;
	private int currentPetsTrown;

	public GameHorde(){}

	public void Start(EthComponentManager gui) {
		this.gui = gui;
		
		gui.AddButton("Back",610,0,"img:Screens/HUD/Boton_pause_multiplayer,audioClic:Audio/fx/button").setFunction(clicBtn);
		

		nextLevelLabel = gui.AddLabel(string.Empty,335,390,"fontColor:1_1_1,fontSize:36,align:MiddleCenter,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
		tipStage = gui.AddLabel("Play in other stages to practice against other pets !!",10,460,"fontColor:1_1_1,fontSize:9,align:MiddleLeft,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
		
		gui.AddTexture("coins",10,5,"img:Screens/HUD/Monedas");
		coinsHUD = gui.AddLabel(""+GameData.getInstance().getMoney(),65,25,"fontColor:1_1_1,fontSize:22,align:MiddleLeft,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");

		levelHUD = gui.AddLabel(string.Empty,605,25,"fontColor:1_1_1,fontSize:22,align:MiddleRight,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");

		//-- Pause
		guiPause = new EthComponentManager(gui);
		guiPause.AddTexture("pauseBg", -92,0,"img:Screens/General/back_dialog");
		guiPause.AddButton("resume",  205,170,"img:Screens/General/Boton2,text:Resume,fontColor:1_1_1,fontSize:16,font:Fonts/badankadonk,offset:0_4,audioClic:Audio/fx/button").setFunction(clicBtn);
		guiPause.AddButton("quit",  205,230,"img:Screens/General/Boton2,text:Quit,fontColor:1_1_1,fontSize:16,font:Fonts/badankadonk,offset:0_4,audioClic:Audio/fx/button").setFunction(clicBtn);
		
		
		gui.AddWindow(guiPause);

		//--GameOver
		guiGameOver = new EthComponentManager(gui);
		
		guiGameOver.AddTexture("GameOverBg", -92,0,"img:Screens/HUD/GameOver/Cuadro_madera");
		
		guiGameOver.AddLabel("Coins",302,97,"fontColor:1_1_1,fontSize:22,align:MiddleRight,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
		guiGameOver.AddLabel("Total Coins",307,148,"fontColor:1_1_1,fontSize:22,align:MiddleRight,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
		
		coinsLevelLabel = guiGameOver.AddLabel("0",384,97,"fontColor:1_1_1,fontSize:22,align:MiddleLeft,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
		coinsTotalLabel = guiGameOver.AddLabel("0",384,148,"fontColor:1_1_1,fontSize:22,align:MiddleLeft,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
		
		guiGameOver.AddLabel("Pets Thrown",290,203,"fontColor:1_1_1,fontSize:22,align:MiddleRight,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
		levelPetsLabel = guiGameOver.AddLabel("0",441,202,"fontColor:1_1_1,fontSize:22,align:MiddleCenter,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
		guiGameOver.AddLabel("Found Pets",290,264,"fontColor:1_1_1,fontSize:22,align:MiddleRight,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
		currentPetsLabel = guiGameOver.AddLabel("0",441,262,"fontColor:1_1_1,fontSize:22,align:MiddleCenter,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");

		// Nested inside the game-over window rather than the main GUI; gameOver shows or hides it
		// separately.
		guiUnlock = new EthComponentManager(guiGameOver);
		
		guiUnlock.AddLabel("Next unlock",293,328,"fontColor:1_1_1,fontSize:22,align:MiddleRight,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");
		guiUnlock.AddTexture("tableStage", 309,293,"img:Screens/HUD/GameOver/Madera_NextUnlock");
		nextPetsLabel = guiUnlock.AddLabel("0",406,328,"fontColor:1_1_1,fontSize:24,align:MiddleCenter,font:Fonts/badankadonk,decorateColor:0.5_0.5_0.5");

		guiUnlock.AddTexture("stage", 479,287,"img:Screens/HUD/GameOver/Circulo");
		guiGameOver.AddWindow(guiUnlock);
		
		
		guiGameOver.AddButton("restart", 21,365,"w:149,h:52,img:Screens/HUD/GameOver/Boton,text:Restart,fontColor:1_1_1,fontSize:12,font:Fonts/badankadonk,offset:2_4,audioClic:Audio/fx/button").setFunction(clicBtn);
		guiGameOver.AddButton("menu", 180,365,"w:149,h:52,img:Screens/HUD/GameOver/Boton,text:Menu,fontColor:1_1_1,fontSize:12,font:Fonts/badankadonk,offset:2_4,audioClic:Audio/fx/button").setFunction(clicBtn);
		guiGameOver.AddButton("store", 336,365,"w:149,h:52,img:Screens/HUD/GameOver/Boton,text:Store,fontColor:1_1_1,fontSize:12,font:Fonts/badankadonk,offset:2_4,audioClic:Audio/fx/button").setFunction(clicBtn);
		guiGameOver.AddButton("coins", 495,365,"w:149,h:52,img:Screens/HUD/GameOver/Boton,text:Get Coins,fontColor:1_1_1,fontSize:12,font:Fonts/badankadonk,offset:3_4,audioClic:Audio/fx/button").setFunction(clicBtn);
		gui.AddWindow(guiGameOver);

		// initGame needs every window and label above, because it hides the pause and game-over
		// windows and createHorde writes the level labels.
		initGame();

		new EthTimer(300,setReadyUser);


	}

	/// <summary>
	/// Timer callback from Start. It marks the "User1" object's User component ready and hides the
	/// ad banner when the analytics variable bannerInGame is "0".
	/// </summary>
	public void setReadyUser(object obj) {
		User user1 = GameObject.Find("User1").GetComponent<User>();
		user1.setReady(true);
		if(EthAnalytics.getInstance().GetVariable("bannerInGame") == "0")
		{
			EthAdSystem.getInstance().hideBanner();
		}
	}

	/// <summary>
	/// Resets per-run state; called from Start and from the restart button. currentLevel 3 shows as
	/// LVL 1. The stage tip is turned on after createHorde hides it, so it stays only until the
	/// next wave begins.
	/// </summary>
	private void initGame() {
		GameController.instance.setGameOver(false);
		guiGameOver.visible = false;
		guiPause.visible = false;
		currentUnlock = getNextStageToUnlock();
		currentLevel = 3;
		currentCoins = 0;

		currentPetsTrown = 0;
		PowerUpManager.instance.startManager();
		createHorde();

		EthAdSystem.getInstance().requestInterstitial(GameController.instance);
		
		if(currentUnlock > GameData.getInstance().getStageSelected())
		{
			tipStage.visible = true;

		}


	}

	/// <summary>
	/// Integer halving: 3 gives 1, 5 gives 2, 7 gives 3, so each wave raises the shown level by
	/// one.
	/// </summary>
	private int getRealLevel() {
		return currentLevel/2;
	}

	/// <summary>
	/// Builds the wave from a point budget of currentLevel times 10, which is 30 on the first wave.
	/// Each step takes the heaviest of the four pet types whose weight keeps the total strictly
	/// under the budget. It adds two pets of that type but counts the weight once. When the
	/// remainder is at most the lightest weight, a pair of type 1 closes the wave. Types are stored
	/// as 1 to 4 for createBot.
	/// </summary>
	private void createHorde()
	{
		tipStage.visible = false;
		levelHUD.text = "LVL "+getRealLevel();
		int maxPoints = (currentLevel)*10;
		int currenPoints = 0;
		nextLevelLabel.text = "LEVEL "+getRealLevel();
		nextLevelLabel.visible = true;
		botsToCreate = new ArrayList();
		while(currenPoints<maxPoints)
		{
			int pointsLeft = maxPoints - currenPoints;
			if(pointsLeft <= Constants.WEIGHT_X_PET[0])
			{
				botsToCreate.Add(1);
				botsToCreate.Add(1);
				currenPoints += Constants.WEIGHT_X_PET[0];
			}else{
				for(int i=3;i>=0;i--)
				{
					if(currenPoints + Constants.WEIGHT_X_PET[i] < maxPoints)
					{
						botsToCreate.Add(i+1);
						botsToCreate.Add(i+1);
						currenPoints += Constants.WEIGHT_X_PET[i];
						break;
					}
				}
			}

		}
		// Past level 14 a bonus pair of type 5 may join, with a chance argument rising by 5 per
		// level: level 17 gives 15.
		if(currentLevel>14){
			int proba = (currentLevel - 14)*5;
			if(EthUtils.Eth.isMeetingProbability(proba, false))
			{
				botsToCreate.Add(5);
				botsToCreate.Add(5);
			}
		}

		currentBots = botsToCreate.Count;
		botsSpawned = 0;
		// The list itself is passed as the timer argument so createBot can ignore chains from an
		// earlier wave.
		new EthTimer(timeSpawn,createBot,botsToCreate);

		// The level banner is hidden again after this delay.
		new EthTimer(2000,hideLabelLevel);

	}
	private void hideLabelLevel(object obj)
	{
		nextLevelLabel.visible = false;
	}

	private void createBot(object obj) {
		// Reference check. A new wave or restart replaces botsToCreate and destroy nulls it, so
		// any timer still carrying the old list stops here and its chain ends.
		if(obj != botsToCreate) return;
		// Bot prefabs are numbered in blocks of four per stage: stage 2 with type 3 gives 11. Type
		// 5 lands on the first index of the next stage's block.
		int bot = GameData.getInstance().getStageSelected() * 4 + (int)botsToCreate[botsSpawned];
		Bot.createBot(bot);

		botsSpawned ++;

		// Each spawn schedules the next, so one chain per wave spawns the pets in list order.
		if(botsSpawned<botsToCreate.Count)
		{
			new EthTimer(timeSpawn,createBot,obj);
		}

	}

	public void draw () {

	}
	
	/// <summary>
	/// On a bot fall, this counts the throw. When the wave's count hits zero it raises the level by
	/// 2 and builds the next wave before destroying the fallen pet. A player fall ends the run.
	/// </summary>
	public void characterFallen(Character character, bool isBot) {
		if(isBot)
		{
			currentPetsTrown++;
			currentBots--;
			if(currentBots<=0)
			{
				currentLevel +=2;
				createHorde();
			}

			Object.Destroy(character.gameObject);

		}else{
			gameOver();
		}

	}

	/// <summary>
	/// Returns the first stage index whose threshold in PETS_X_STAGE is above the unlocked pet
	/// count. If the count has reached the last threshold, it returns the array length.
	/// </summary>
	private int getNextStageToUnlock()
	{
		int stage = Constants.PETS_X_STAGE.Length;
		if(GameData.getInstance().getAmountPetsUnlocked()<Constants.PETS_X_STAGE[Constants.PETS_X_STAGE.Length-1])
		{
			for(int i=0;i<Constants.PETS_X_STAGE.Length;i++)
			{
				if(GameData.getInstance().getAmountPetsUnlocked()<Constants.PETS_X_STAGE[i])
				{
					stage = i;
					break;
				}
			}
		}

		return stage;
	}

	private void gameOver()
	{
		// Interstitial pacing: a shared play counter rises on every game over and resets when it
		// reaches the remote interstitialWhenPlay value. With 3, the ad shows on every third game
		// over.
		int numplay = EthUtils.Eth.toInt(EthAnalytics.getInstance().GetVariable("interstitialWhenPlay"));
		GameController.amountPlays++;
		if(GameController.amountPlays>= numplay)
		{
			EthAdSystem.getInstance().initInterstitial(GameController.instance);
			GameController.amountPlays = 0;
		}
		
		GameController.instance.setGameOver(true);
		PowerUpManager.instance.stopManager();

		coinsLevelLabel.setText(""+currentCoins);
		coinsTotalLabel.setText(""+GameData.getInstance().getMoney());
		
		currentPetsLabel.setText(""+GameData.getInstance().getAmountPetsUnlocked());
		levelPetsLabel.setText(""+currentPetsTrown);
		int nextStageToUnlock = getNextStageToUnlock();
		
		// The next-unlock panel shows only while the next stage is below the last index; otherwise
		// it is hidden.
		if(nextStageToUnlock < Constants.PETS_X_STAGE.Length-1)
		{
			
			nextPetsLabel.setText(""+Constants.PETS_X_STAGE[nextStageToUnlock]);
			// The previous game over's stage texture is removed first, so repeated runs do not
			// stack stage images.
			if(stageText != null)
			{
				stageText.gui.removeComponent(stageText);
			}
			stageText = guiUnlock.AddTexture("stageNext", 483,291,"w:72,h:72,img:Screens/MenuArcade/Worlds/"+(nextStageToUnlock+2));
			guiUnlock.visible = true;
		}else{
			guiUnlock.visible = false;
		}
		
		
		guiGameOver.visible = true;
		
		
		// currentUnlock was read at initGame, so a higher value now means this run crossed a
		// threshold. The new stage becomes the selected one and the scene switches to it.
		if(nextStageToUnlock > currentUnlock)
		{
			ManejadorVentanas.getInstance().showNewStageDialog("Congrats","Congratulations!!\nYou have unlocked a new area to practice against new pets",currentUnlock+2,string.Empty,null);
			
			
			GameData.getInstance().setStageSelected(currentUnlock+1);
			GameController.instance.changeStage(GameData.getInstance().getStageSelected());
		
			EthAnalytics.getInstance().LogScreen("Level Unlock "+(currentUnlock+2),GameController.instance);
			EthAudio.getInstance(null).playEffect("Audio/fx/levelUnlocked");
		
		}
		
		// The store tutorial appears once the player holds at least 10 coins and has not seen it
		// yet.
		if(GameData.getInstance().getMoney() >= 10 && !GameData.getInstance().didSeeStoreTutorial())
		{
			showTutorialStore();
		}
		
		EthAnalytics.getInstance().LogEvent("Play","GameOver","Game Over "+GameData.getInstance().getStageSelected(),currentPetsTrown,GameController.instance);
		EthAnalytics.getInstance().LogEvent("Play","GameOverCoins","Game Over coins ",currentCoins,GameController.instance);
	}
	/// <summary>
	/// Shows the store tutorial overlay and sets MenuArcade.isInTutorial; its button presses arrive
	/// in clicBtn.
	/// </summary>
	private void showTutorialStore()
	{
		EthDialog tutStore = gui.AddDialog("Tutorial","","w:854,h:480,img:Screens/Tutorial/shadowStore,offsetButtonsY:8,offsetButtonsX:74,useBotText:false,widBtn:160,heiBtn:65,bot:store,imgstore:empty");

		MenuArcade.isInTutorial = true;
		tutStore.setFunction(clicBtn);
	}

	/// <summary>
	/// Destroys every Character whose name lacks the "User" prefix, plus all objects tagged
	/// ObjectsCreated. Returns the last user Character found, or null.
	/// </summary>
	public Character destroyOtherObjects()
	{
		Character[] objects = Object.FindObjectsOfType(typeof(Character)) as Character[];

		Character user = null;
		
		for(int i=0;i<objects.Length;i++)
		{
			if(objects[i].name.StartsWith("User"))
			{
				user = objects[i];
			}else{
				Object.Destroy(objects[i].gameObject);
			}
		}
		
		GameObject[] objectsCreated = GameObject.FindGameObjectsWithTag("ObjectsCreated");
		
		for(int i=0;i<objectsCreated.Length;i++)
		{
			Object.Destroy(objectsCreated[i]);
		}
		return user;
		
	}

	/// <summary>
	/// Tears the run down before leaving the mode. Nulling botsToCreate makes any pending createBot
	/// timer return at its reference check.
	/// </summary>
	public void destroy()
	{

		PowerUpManager.instance.stopManager();
		destroyOtherObjects();
		botsToCreate = null;

		guiPause.removeAllComponents();
		guiGameOver.removeAllComponents();


		
	}

	/// <summary>
	/// Button handler for the HUD, pause window, game-over window, quit dialog and tutorial.
	/// </summary>
	public void clicBtn(string itemName)
	{
		switch(itemName)
		{
			// Restart respawns the surviving player and reruns initGame, which resets level, coins
			// and the wave.
			case "restart":
				Character user = destroyOtherObjects();
				if(user!=null)
				{
					user.spawnCharacter(true);
				}
				
				initGame();
			break;
			case "Back":
				// Pause opens only if it is not already open. An interstitial is shown first when
				// the remote interstitialPause value is "1".
				if(!guiPause.visible){
					if(EthAnalytics.getInstance().GetVariable("interstitialPause") == "1")
					{
						EthAdSystem.getInstance().initInterstitial(GameController.instance);
					}
					guiPause.visible = true;
					GameController.instance.setPause(true);
				}
			break;
			case "resume":
				guiPause.visible = false;
				EthAdSystem.getInstance().requestInterstitial(GameController.instance);
				GameController.instance.setPause(false);
			break;
			case "quit":
				// The confirmation dialog reports back through this method, and its "ok" shares
				// the menu path.
				ManejadorVentanas.getInstance().showOkCancelDialog("Quit","Are you sure you want to quit this game?",false,false,clicBtn,",fontSize:32");
			break;
			case "ok":
			// Each exit tears down the mode and hands GameController a code: 1 for ok or menu, 3
			// for store, 2 for coins.
			case "menu":
				destroy();
				GameController.instance.returnFromGame(false,1);
			break;
			case "store":
				destroy();
				GameController.instance.returnFromGame(false,3);
			break;
			case "coins":
				destroy();
				GameController.instance.returnFromGame(false,2);
			break;
			
		}
		
		
	}

	/// <summary>
	/// Counts the coin for this run and refreshes the HUD from the saved total.
	/// </summary>
	public void coinTaken()
	{
		currentCoins++;
		coinsHUD.text = ""+GameData.getInstance().getMoney();
	}




}
