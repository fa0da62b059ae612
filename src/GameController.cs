/*
 * Runs the game's top level as a GUI screen that other code reaches through the static instance.
 * Start sets up analytics, ads, audio, the six stage objects and two component managers, then
 * opens the main menu. startGame reads the static type to build the matching IGame, prepares the
 * player or the multiplayer characters, and hands the game GUI manager to that game. OnGUI, coin
 * taps in Update and the characterFallen and coinTaken callbacks then forward to that game until
 * returnFromGame or stopGame clears it. Characters are spawned from resources and stay hidden
 * until a timer applies their item textures.
 */
using UnityEngine;
using System.Collections;
using com.ethereal.util.ethTimer;
using com.ethereal.display.components;
using com.ethereal.util.EthUtils;
using com.ethereal.display.screen;
using com.ethereal.audio.ethAudio;
using com.ethereal.analytics;
using com.ethereal.ethAdSystem;
using System.Collections.Generic;
using com.ethereal.social;

public class GameController : EthGUIScreen {

	public static float [] posCharactersMultiplayerX = new float []{-0.6113715f, -2.167014f, -3.824717f, 1.737332f};
	public static float [] posCharactersMultiplayerZ = new float []{-8.373034f, -2.863636f, -6.642947f, -4.818214f};

	public static int amountPlays = 0;
	public const int TYPE_HORDE = 0;
	public const int TYPE_TIME = 1;
	public const int TYPE_MULTIPLAYER = 2;
	public const int TYPE_TUTORIAL = 3;
	/// <summary>
	/// Chooses the branch taken in startGame and whether Update checks coin taps; every
	/// returnFromGame resets it to TYPE_MULTIPLAYER.
	/// </summary>
	public static int type = TYPE_MULTIPLAYER;

	public const int MULTIPLAYER_FIRST_POINTS = 0;
	public const int MULTIPLAYER_LAST_MAN =1;
	public const int MULTIPLAYER_POINTS_1MINUTE =2;
	public static int multiplayerType = MULTIPLAYER_FIRST_POINTS;

	public static float posYUser = 5.522421f;
	public static float initScale = 2f;
	private Vector2 posCharacterMenu = new Vector2(-2.116191f, -8.949219f);

	public static int numUsers = 4;
	/// <summary>
	/// Read together with playersSelected at slots 0 to 3 by createMultiplayerUsers; both arrays
	/// are only declared here, so they must be assigned with at least four entries before a
	/// multiplayer game starts.
	/// </summary>
	public static bool[] activeUsers;
	public static int[] playersSelected;

	/// <summary>
	/// The character shown in the menu and played in horde and tutorial games; each
	/// setCharacterInMenu call replaces it, and startGame reads it for those two modes.
	/// </summary>
	public static GameObject currentUser;

	public static GameController instance;

	private IGame game;

	/// <summary>
	/// Index i holds the scene object Mundo(i+1), found once in Start.
	/// </summary>
	private GameObject[] stagesGO;
	private GameObject currentStage;

	/// <summary>
	/// True while no game runs: Start and returnFromGame set it, startGame clears it.
	/// </summary>
	public bool isGameOver;
	public bool isPaused;

	public static bool showLeftButton = false;
	public static bool showRightButton = false;

	/// <summary>
	/// While true, a click that no GUI control takes starts a horde or tutorial game through
	/// EthOnGUI.
	/// </summary>
	public static bool isInMain = false;
	private EthComponentManager main;
	private EthComponentManager gameGui;

	/// <summary>
	/// Assigns instance first so later calls through getInstance reach this screen. centerScreen
	/// must run before the managers are built, because their groups use the wOffset it produces,
	/// and both windows are added before the main menu is opened into main.
	/// </summary>
	private void Start(){
		instance = this;
		this.centerScreen (670, 480);
		setOffsetComponents(new Vector2(wOffset, 0));


		EthFacebook.GetInstance ();
		GameData.getInstance ().reportAppOpened ();

		string googleAppName = ("com.example.manotas");
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			googleAppName = ("com.example.ios.manotas");
		}
		EthAnalytics.getInstance ().ConfigureGoogleAnalytics ("UA-00000000-0","Manotas",googleAppName,"1",GoogleAnalyticsV3.DebugMode.VERBOSE);
		EthAnalytics.getInstance().ConfigureEthSystem("http://analytics.example/BackEnd/Web/index.php/event/", this);
		EthAnalytics.getInstance().LogEvent("Game", "Open", "Open App", 1, instance);
		initAds();


		// Each of Mundo1 to Mundo6 must exist and be active in the scene for Find to return it.
		// Only the saved stage stays active, and currentStage is not set here.
		stagesGO = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			stagesGO[i] = GameObject.Find("Mundo"+(i+1));
			stagesGO[i].SetActive(GameData.getInstance().getStageSelected() == i);
		}
		
		float volMusic = GameData.getInstance ().getMusic ();
		float volEffects = GameData.getInstance ().getEffects ();
		
		EthAudio.getInstance ().setMusicVolume (volMusic);
		EthAudio.getInstance ().setEffectsVolume (volEffects);

		EthAudio.getInstance ().playMusic ("Audio/menu");
		EthAudio.getInstance ().refreshPos ();

		// No game runs yet, so the state starts as game over.
		isGameOver = true;
		isPaused = false;

		PowerUpManager pum = (PowerUpManager)this.gameObject.AddComponent ("PowerUpManager");
		pum.timeActivation = 10;

		main = new EthComponentManager (gui);
		// The group is widened by wOffset on both sides; with wOffset 40 it spans x from -40 to
		// 710 around the 670-wide layout.
		main.useGroup (-wOffset, 0, 670 + wOffset*2, 480);
		gui.AddWindow (main);
		gameGui = new EthComponentManager (gui);
		gameGui.useGroup (-wOffset, 0, 670 + wOffset*2, 480);
		gui.AddWindow (gameGui);
		Util.gotoInteface (null, new Main (), main, "None");
		Instantiate(Resources.Load("Game/Powers/Explosion"));
		amountPlays = 0;
	}

	/// <summary>
	/// Registers three ad networks with their per-platform ids. It then sets one network for
	/// banners and interstitials and an ordered pair for video, and applies the disabling rules
	/// before the banner is requested.
	/// </summary>
	private void initAds(){
		EthAdSystem ads = EthAdSystem.getInstance ();
		Dictionary<string, string> infoAdmob = new Dictionary<string, string>();


		infoAdmob.Add("idBannerAndroid","ADMOB_BANNER_ANDROID_ID");
		infoAdmob.Add("idInterstitialAndroid","ADMOB_INTERSTITIAL_ANDROID_ID");
		infoAdmob.Add("idBannerIOS","ADMOB_BANNER_IOS_ID");
		infoAdmob.Add("idInterstitialIOS","ADMOB_INTERSTITIAL_IOS_ID");
		ads.initNetwork("ADMOB",infoAdmob,this);

	
		Dictionary<string, string> infoVungle = new Dictionary<string, string>();
		infoVungle.Add ("idAppAndroid","VUNGLE_APP_ANDROID_ID");
		infoVungle.Add ("idAppIos","VUNGLE_APP_IOS_ID");
		ads.initNetwork ("VUNGLE", infoVungle, this);

	
		Dictionary<string, string> infoAdcolony = new Dictionary<string, string>();
		infoAdcolony.Add ("idAppAndroid","ADCOLONY_APP_ANDROID_ID");
		infoAdcolony.Add ("zoneAppAndroid","ADCOLONY_ZONE_ANDROID_ID");
		infoAdcolony.Add ("idAppIos","ADCOLONY_APP_IOS_ID");
		infoAdcolony.Add ("zoneAppIos","ADCOLONY_ZONE_IOS_ID");
		
		ads.initNetwork ("ADCOLONY", infoAdcolony, this);


		ArrayList listPrioritiesBanner = new ArrayList ();
		listPrioritiesBanner.Add ("ADMOB");
		
		ads.setPriorityBanner (listPrioritiesBanner);


		ArrayList listPrioritiesInt = new ArrayList ();
		listPrioritiesInt.Add ("ADMOB");
		
		ads.setPriorityInterstitial (listPrioritiesInt);


		ArrayList listPrioritiesVid = new ArrayList ();
		listPrioritiesVid.Add ("ADCOLONY");
		listPrioritiesVid.Add ("VUNGLE");
		
		ads.setPriorityVideo (listPrioritiesVid);

		// Interstitials are off while the app has been opened fewer than three times. A recorded
		// purchase turns off both interstitials and banners, and initBanner runs only after these
		// flags are set.
		if (GameData.getInstance().getNumAppOpened() < 3) {
			ads.setEnabledInterstitial(false);
		}
		if (GameData.getInstance ().getHasBought ()) {
				ads.setEnabledInterstitial (false);
				ads.setEnabledBanner (false);
		}
		ads.initBanner (this);
	}

	/// <summary>
	/// Activates only the stage at index and records it as currentStage. Find comes after
	/// SetActive(true) because GameObject.Find skips inactive objects. An index outside 0 to 5
	/// deactivates all six stages and leaves currentStage unchanged.
	/// </summary>
	public void changeStage(int index){
		for (int i = 0; i < 6; i++) {
			bool isCurrentPos = i == index;
			stagesGO[i].SetActive(isCurrentPos);
			if(isCurrentPos){
				currentStage = GameObject.Find("Mundo"+(i+1));
			}
		}
	}

	/// <summary>
	/// Spawns prefab number numManotas at the SpawnPoint's X and Z with the fixed height posYUser.
	/// It names the object User plus numUser so later Find calls reach it, and hides it. The
	/// EthTimer later calls setTexturesObject with the DTO, which textures and shows it; callers
	/// may reposition it in the meantime.
	/// </summary>
	public GameObject createUser (int numManotas, int numUser, int numHelmet, int numGloves, int numBoots, bool isMultiplayer) {
		GameObject user;
		Vector3 positionInit = GameObject.Find ("SpawnPoint").transform.position;
		user = (GameObject)Instantiate (Resources.Load ("Game/Manotas/Manotas" + numManotas));
		user.transform.position = new Vector3(positionInit.x, posYUser, positionInit.z);
		user.name = "User" + numUser;

		if(isMultiplayer){
			User u = (User) user.GetComponent("User");
			u.setReady(true);
		}

		user.transform.localScale = new Vector3(initScale, initScale, initScale);
		Eth.SetVisibleGameObject (user, false);
		UserTextureDTO dto = new UserTextureDTO (user.name, numUser, numHelmet, numGloves, numBoots, isMultiplayer);
		new EthTimer(20, setTexturesObject, dto,1);
		return user;
	}
	
	/// <summary>
	/// obj must be a UserTextureDTO. The user and its parts are found again by name, so the name
	/// set in createUser must still identify one object when the timer fires.
	/// </summary>
	public void setTexturesObject(object obj){
		UserTextureDTO dto = (UserTextureDTO)obj;
		setHelmet (dto.UserName, dto.Helmet, dto.UserNumber, dto.IsMultiplayer);
		setGloves (dto.UserName, dto.Gloves, dto.UserNumber, dto.IsMultiplayer);
		setBoots (dto.UserName, dto.Boots, dto.UserNumber, dto.IsMultiplayer);
		
		GameObject user = GameObject.Find(dto.UserName);
		Eth.SetVisibleGameObject (user, true);
	}
	
	/// <summary>
	/// In multiplayer the texture folder follows the player number rather than the item: numUser 2
	/// loads Game/Items/User1/Guantes. Otherwise numGloves picks the folder.
	/// </summary>
	private void setGloves(string user, int numGloves, int numUser, bool isMultiplayer){
		GameObject gloves = GameObject.Find (user + "/Guantes");
		Texture2D t;
		if (isMultiplayer) {
			t = Resources.Load ("Game/Items/User" + (numUser-1) + "/Guantes") as Texture2D;
		} else {
			t = Resources.Load("Game/Items/"+numGloves+"/Guantes") as Texture2D;
		}
		gloves.renderer.material.mainTexture = t;
	}
	private void setBoots(string user, int numBoots, int numUser, bool isMultiplayer){
		GameObject boots = GameObject.Find (user + "/Botas");
		Texture2D t;
		if (isMultiplayer) {
			t = Resources.Load ("Game/Items/User" + (numUser-1) + "/Botas") as Texture2D;
		} else {
			t = Resources.Load("Game/Items/"+numBoots+"/Botas") as Texture2D;
		}
		boots.renderer.material.mainTexture = t;
	}
	/// <summary>
	/// Helmets 1, 2 and 5 use the Gorro01 mesh and all others use Gorro02, and the other mesh is
	/// deactivated. Gorro02 also gets the texture on its second material. Multiplayer users are
	/// created with numHelmet 1, so they always get Gorro01.
	/// </summary>
	private void setHelmet(string user, int numHelmet, int numUser, bool isMultiplayer){
		GameObject helmet;
		Texture2D t;
		if (isMultiplayer) {
			t = Resources.Load ("Game/Items/User" + (numUser-1) + "/Gorro") as Texture2D;
		} else {
			t = Resources.Load("Game/Items/"+numHelmet+"/Gorro") as Texture2D;
		}

		if(numHelmet == 1 || numHelmet == 2 || numHelmet == 5){
			helmet = GameObject.Find (user + "/Gorro01");
			GameObject.Find (user + "/Gorro02").SetActive(false);
		}else{
			helmet = GameObject.Find (user + "/Gorro02");
			GameObject.Find (user + "/Gorro01").SetActive(false);
			helmet.renderer.materials[1].mainTexture = t;
		}
		helmet.renderer.material.mainTexture = t;
	}

	/// <summary>
	/// Destroys every Character and rebuilds the menu figure from the saved choices. playerSelected
	/// is zero-based, so 0 loads Manotas1, and the figure is always named User1. It then overrides
	/// createUser's scale, position and facing for the menu.
	/// </summary>
	public void setCharacterInMenu(){
		int numUser = GameData.getInstance ().getPlayerSelected () + 1;
		destroyUsers ();
		// GET THE EQUIP
		int numGloves = GameData.getInstance ().getNumGloveEquipped ();
		int numBoots = GameData.getInstance ().getNumBootEquipped ();
		int numHelmet = GameData.getInstance ().getNumHelmetEquipped ();

		currentUser = createUser (numUser,1, numHelmet, numGloves, numBoots, false);
		((Animator)currentUser.GetComponent("Animator")).SetBool("isIdle", true);
		currentUser.transform.localScale = new Vector3(3f, 3f, 3f);
		currentUser.transform.position = new Vector3(posCharacterMenu.x, posYUser, posCharacterMenu.y);
		currentUser.transform.eulerAngles = new Vector3(0,205f,0);
	}

	/// <summary>
	/// Removes every object carrying a Character component, the menu figure included; Unity's
	/// Destroy takes effect at the end of the frame.
	/// </summary>
	public void destroyUsers(){
		Character [] characters = FindObjectsOfType(typeof(Character)) as Character[];
		for (int i = 0; i < characters.Length; i++) {
			Destroy (characters [i].gameObject);
		}
	}

	/// <summary>
	/// Slots 0 to 3 become User2 to User5, so slot 0 loads the User1 item textures. Each prefab
	/// number is the slot's selection plus one.
	/// </summary>
	public void createMultiplayerUsers(){
		destroyUsers ();
		for (int i = 0; i < 4; i++) {
			if(activeUsers[i]){
				createUser (playersSelected[i]+1, i+2, 1, 1, 1, true);
			}
		}
	}

	/// <summary>
	/// openStore 2 opens the store and 3 the arcade menu; any other value re-enables menu clicks
	/// through isInMain. Coming from multiplayer, isInMain is set false instead. The method ends by
	/// resetting the flags and rebuilding the menu character, which also removes the game's
	/// characters.
	/// </summary>
	public void returnFromGame(bool fromMultiplayer, int openStore = 1){
		EthAnalytics.getInstance().LogEvent("Play", "Exit", "Exit game", 1, instance);
		game = null;
		EthAudio.getInstance ().playMusic ("Audio/menu");
		EthAdSystem.getInstance ().initBanner (this);
		gameGui.removeAllComponents ();
		type = TYPE_MULTIPLAYER;
		Util.setVisibleLastGUI (true);
		if (fromMultiplayer) {
			isInMain = false;
		} else {
			if(openStore == 2){
				Util.gotoInteface (null, new Store (), Util.getCurrentGui(), "TopDown");
			}
			else if(openStore == 3){
				Util.gotoInteface (null, new MenuArcade (), Util.getCurrentGui(), "TopDown");
			}
			else {
				isInMain = true;
			}
		}
		isGameOver = true;
		isPaused = false;
		setCharacterInMenu ();
	}

	/// <summary>
	/// type must be one of the four mode constants so that game is built before game.Start runs
	/// last. The flags are reset only after the branch has prepared everything.
	/// </summary>
	public void startGame(){
		isInMain = false;
		Util.setVisibleLastGUI (false);

		showLeftButton = true;
		showRightButton = true;

		switch (type) {
		case TYPE_HORDE:
			User u = (User) currentUser.GetComponent("User");
			u.setSpeed(GameData.getInstance().getCurrentSpeed());
			u.setStrength(GameData.getInstance().getCurrentStrength(), true);
			u.setResistance(GameData.getInstance().getCurrentResistance(), true);
			u.setReady(false);
			// The physics material follows the equipped boots; boots 2 loads
			// Game/Physics/Friccion2.
			u.gameObject.collider.material = (PhysicMaterial)Resources.Load("Game/Physics/Friccion"+ GameData.getInstance().getNumBootEquipped());
			
			u.setInitScale(initScale);

			// Shrinks the figure from its menu scale of 3 back to initScale over 0.7 seconds.
			iTween.ScaleTo(currentUser, iTween.Hash("scale", new Vector3(initScale, initScale, initScale), "time", .7f, "easeType", iTween.EaseType.easeInSine));
			((Animator)currentUser.GetComponent("Animator")).SetBool("isIdle", false);
			game = new GameHorde ();

			EthAudio.getInstance ().playMusic ("Audio/Stages/" + GameData.getInstance ().getStageSelected ());
			EthAnalytics.getInstance().LogEvent("Play", "Campaign", "Stage "+GameData.getInstance ().getStageSelected (), 1, instance);
			break;
		case TYPE_TIME:
			game = new GameTime ();
			break;
		case TYPE_MULTIPLAYER:
			EthAdSystem.getInstance().hideBanner();
			createMultiplayerUsers();
			game = new GameMultiplayer ();
			EthAnalytics.getInstance().LogEvent("Play", "Multiplayer", "user "+numUsers, numUsers, instance);
			break;
		case TYPE_TUTORIAL:
			// The tutorial uses fixed stats instead of the saved ones and marks the user ready at
			// once, unlike the horde branch.
			u = (User) currentUser.GetComponent("User");
			u.setSpeed(20);
			u.setStrength(60, true);
			u.setResistance(10, true);
			u.setInitScale(initScale);
			u.setReady(true);
			
			iTween.ScaleTo(currentUser, iTween.Hash("scale", new Vector3(initScale, initScale, initScale), "time", .7f, "easeType", iTween.EaseType.easeInSine));
			((Animator)currentUser.GetComponent("Animator")).SetBool("isIdle", false);
			game = new GameTutorial ();
			EthAudio.getInstance ().playMusic ("Audio/Stages/" + GameData.getInstance ().getStageSelected ());
			EthAnalytics.getInstance().LogEvent("Play", "Tutorial", "Tutorial", 1, instance);
			break;
		}
		isGameOver = false;
		isPaused = false;
		game.Start (gameGui);
	}

	/// <summary>
	/// Needs a running game. It leaves isGameOver and the static type as they are.
	/// </summary>
	public void stopGame(){
		game.destroy ();
		Util.setVisibleLastGUI (true);
		game = null;
	}

	/// <summary>
	/// On each GUI event the current game draws after the base screen's GUI.
	/// </summary>
	public override void OnGUI (){
		base.OnGUI ();
		if (game != null) {
			game.draw();
		}
	}
	
	protected override void Update (){
		base.Update ();
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Util.BackButtonPressed ();
		}

		// Coins are collected by tapping only outside multiplayer. Each new touch is raycast from
		// the main camera, and a hit object whose name starts with Coin is credited and then
		// destroyed.
		if (type != TYPE_MULTIPLAYER) {
			for (int i = 0; i < Input.touchCount; i++) {
				if(Input.GetTouch(i).phase == TouchPhase.Began ) {
					
					Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(i).position);
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit) && hit.transform.name.StartsWith("Coin") ) {
						coinTaken(hit.transform.position);
						Destroy(hit.transform.gameObject);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// hotControl 0 means no GUI control took the press, so taps on menu buttons do not also start
	/// a game.
	/// </summary>
	protected override void EthOnGUI (){
		if (isInMain && Input.GetMouseButtonDown(0) &&
		    Event.current.type == EventType.MouseDown && GUIUtility.hotControl == 0) {

			startGameHorde();
		}
	}

	public void startGameHorde(){
		// Until the tutorial has been played, a horde request runs the tutorial with an empty
		// lastScene.
		if (GameData.getInstance ().didPlayedTutorial ()) {//if horde stage is unlocked
			type = TYPE_HORDE;
			startGame();
		} else {
			startGameTutorial(string.Empty);
		}
	}

	public void startGameTutorial(string lastScene){
		type = TYPE_TUTORIAL;
		GameTutorial.lastScene = lastScene;
		startGame ();
	}

	/// <summary>
	/// A character without a User component counts as a bot, and its number is parsed from its
	/// object name for the saved data. Needs a running game.
	/// </summary>
	public void characterFallen(Character character){
		bool isBot = character.gameObject.GetComponent<User>() == null;
		game.characterFallen(character, isBot);
		if (isBot) {
			GameData.getInstance().petFallen(Util.getNumberOfBot(character.gameObject.name));
		}
	}

	/// <summary>
	/// Credits one coin per pickup, plays the effect at the coin's position and then informs the
	/// current game, so it needs a running game.
	/// </summary>
	public void coinTaken(Vector3 position){
		EthAudio.getInstance ().playEffect ("Audio/fx/getCoin");
		GameData.getInstance().addMoney(1);
		GameObject effectCoin = (GameObject) Instantiate(Resources.Load ("EffectCoin"));
		effectCoin.transform.position = position;
		game.coinTaken ();
	}

	public static GameController getInstance(){
		return instance;
	}

	public void clicBtn(string itemName){
		ManejadorVentanas.getInstance ().returnWindow ();
	}

	public void setGameOver(bool value){
		this.isGameOver = value;
	}
	public bool getGameOver(){
		return this.isGameOver;
	}

	public void setPause(bool value){
		this.isPaused = value;
	}
	public bool getPause(){
		return this.isPaused;
	}

	public GameObject getCurrentStage(){
		return this.currentStage;
	}

	public IGame getCurrentGame(){
		return game;
	}

	private void OnApplicationQuit(){
		EthAnalytics.getInstance ().LogEvent ("Game", "Quit", "Quit App", 1, instance);
	}

	private void OnApplicationPause(bool status){
		Debug.Log ("esto: " + status);
	}

	/// <summary>
	/// Logs gaining focus as 1 and losing it as 0.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus){
		EthAnalytics.getInstance ().LogEvent ("Game", "Focus", "Change focus App", focusStatus ? 1:0, instance);
	}
}
