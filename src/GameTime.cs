/*
 * Endless survival mode. Bots spawn every timeNextBot interval with at most 10 alive, until the
 * player falls; any button then clears the bots and starts a new spawn chain.
 */
using UnityEngine;
using com.ethereal.display.components;
using com.ethereal.util;
using com.ethereal.util.ethTimer;

public class GameTime : IGame {
	private EthComponentManager guiGameOver;

	private int indexBot;
	private int currentBots;

	private int timeNextBot = 4000;

	public GameTime(){}

	public void Start(EthComponentManager gui) {
		guiGameOver = new EthComponentManager(gui);
		guiGameOver.AddLabel("GAME OVER",340,60,"fontColor:1_1_1,fontSize:28");
		
		guiGameOver.AddButton("restart", 288,200,"img:button,text:Restart").setFunction(clicBtn);
		gui.AddWindow(guiGameOver);
		// Only User1 plays; User2 to User4 are deactivated.
		for(int i=1;i<4;i++)
		{
			GameObject.Find("User"+(i+1)).SetActive(false);
		}

		initGame();
	}

	private void initGame() {
		GameController.instance.setGameOver(false);
		guiGameOver.visible = false;
		indexBot = 0;
		currentBots=0;
		new EthTimer(20,createBot);
		

	}

	/// <summary>
	/// Reschedules itself on every call, even at the cap, so spawning resumes as soon as a bot
	/// falls. Random.Range with ints excludes the upper bound, so prefabs Bot1 to Bot13 are used.
	/// </summary>
	private void createBot(object obj) {
		if(currentBots<10)
		{
			GameObject bot = (GameObject)Object.Instantiate(Resources.Load("Bot"+Random.Range(1,14)));
			Character b = (Character)bot.GetComponent("Character");
			b.spawnCharacter(true);
			indexBot ++;
			currentBots++;
		}

		new EthTimer(timeNextBot,createBot);
	}

	public void draw () {

	}

	public void destroy()
	{
		
	}

	public void characterFallen(Character character, bool isBot)
	{
		
		if(isBot)
		{
			Object.Destroy(character.gameObject);
			currentBots--;
		}else{
			// Destroying every EthTimerGO stops the spawn chain, along with any other timer in the
			// scene.
			EthTimerGO[] timers = Object.FindObjectsOfType(typeof(EthTimerGO)) as EthTimerGO[];
			
			for(int i=0;i<timers.Length;i++)
			{
				Object.Destroy(timers[i].gameObject);
			}

			GameController.instance.setGameOver(true);
			guiGameOver.visible = true;
		}
	}

	/// <summary>
	/// Any button press restarts: non-user characters are removed, the user respawns and initGame
	/// starts a fresh chain.
	/// </summary>
	public void clicBtn(string itemName)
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
		if(user!=null)
		{
			user.spawnCharacter(true);
		}

		initGame();
	}

	public void coinTaken()
	{
		Debug.Log("cogio coin");
	}




}
