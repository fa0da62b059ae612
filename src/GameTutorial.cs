/*
 * Runs the tutorial as a chain of steps advanced by dialog callbacks. When step n is met, dialog
 * text DESC_TUTORIAL[n] is shown, and closing it calls listenerDialog, which moves to step n+1 and
 * sets up that step's hint, buttons and objects. Steps 1 and 2 are checked each frame in draw,
 * step 3 through characterFallen, and steps 4 and 5 through coinTaken and powerUpTaken, which
 * other objects call. Step 6 marks the tutorial as played and leaves either to the menu or into
 * the horde game.
 */
using System;

using UnityEngine;
using com.ethereal.display.components;

public class GameTutorial : IGame {

    private EthComponentManager guiGameOver;
    private int currentStep;
    private User user;
    private float timeGoingForward;
	public static string lastScene;
    private EthComponentManager gui;
    private EthTexture arrow;
    private Bot bot;
    private bool botMoving;
    private EthLabel labelGui;

    /// <summary>
    /// Assumes the player object named PREFIX_OBJECT_NAME plus "1" already exists when the tutorial
    /// is built.
    /// </summary>
    public GameTutorial() {
             GameObject go = GameObject.Find(Constants.PREFIX_OBJECT_NAME + "1");
            user = (User)go.GetComponent("User");
    }

    public void Start(EthComponentManager gui) {
        this.gui = gui;
        this.currentStep = 0;
        this.bot = null;

        user.spawnCharacter(true);
        user.setWillMove(false);
        ManejadorVentanas.getInstance().showTutorialDialog(Constants.DESC_TUTORIAL[currentStep], listenerDialog);
        // The power-up timer is stopped so none spawn on their own; step 5 places one by hand.
        PowerUpManager.instance.stopManager();

		this.labelGui = gui.AddLabel(string.Empty, 135, 40, "w:400,wrap:true,fontColor:1_1_1,fontSize:16,align:MiddleCenter,font:Fonts/badankadonk," +
			"decorateColor:0.5_0.5_0.5");

		// The back button appears only when the tutorial was entered from the menu.
		if (GameTutorial.lastScene == "Menu") {
			this.gui.AddButton("menu", 616, 6, "img:Screens/General/Bot_Atras," + "audioClic:Audio/fx/button").setFunction(this.clicBtn);
		}

        GameController.showLeftButton = false;
        GameController.showRightButton = false;
	}

    /// <summary>
    /// Called when a tutorial dialog closes; the step is incremented before the switch, so closing
    /// the opening dialog (step 0) sets up step 1.
    /// </summary>
    public void listenerDialog(String txt) {
        
        this.currentStep++;

        switch (this.currentStep) {
            case 1:
                timeGoingForward = 0;
                user.setWillMove(true);
            arrow = gui.AddTexture("arrow", 0, 160, "img:Screens/Tutorial/FirstArrow");
            labelGui.text = "HOLD LEFT BUTTON FOR SPINNING AROUND";
            GameController.showLeftButton = true;
            GameController.showRightButton = false;
            break;

            case 2:
                timeGoingForward = 0;
            gui.removeComponent(arrow);
                user.setWillMove(true);
                arrow = gui.AddTexture("arrow", 560, 160, "img:Screens/Tutorial/SecondArrow");
            labelGui.text = "HOLD RIGHT BUTTON FOR GOING FORWARD";
            GameController.showLeftButton = false;
            GameController.showRightButton = true;
                break;

            case 3:
                    user.setWillMove(true);
             gui.removeComponent(arrow);
            // The bot starts with setReady(false) and botMoving false; characterFallen turns both
            // on after its first fall.
            bot = Bot.createBot(1);
            bot.setReady(false);
            botMoving = false;
            labelGui.text = "THROW OUT THAT PET";
            GameController.showLeftButton = true;
            GameController.showRightButton = true;
                break;

            case 4:

            user.setWillMove(true);
            labelGui.text = "CLICK ON THAT COIN";
                break;

            case 5:
            
            user.setWillMove(true);
            PowerUpManager.putPowerUp(3);
            labelGui.text = "GET THAT POWERUP";
            GameController.showLeftButton = true;
            GameController.showRightButton = true;
            break;

            case 6:
                GameData.getInstance().playedTutorial();
				
				// From the menu the tutorial cleans up and returns; otherwise play continues
				// straight into the horde game.
				if (GameTutorial.lastScene == "Menu") {
					this.destroy();
                    GameController.instance.returnFromGame(false, 1);

				} else {
					GameController.instance.startGameHorde();
				}

                user.setWillMove(true);
                break;
        }
	}

    public void draw() {
        
        // Step 1 counts time while the user spins, step 2 while it smashes; later steps are not
        // checked here.
        if (currentStep == 1) {
        
            if (user.getSpinning()) {
                checkBasicTutorial();
            }

        } else if (currentStep == 2) {
            
            if (user.getSmashing()) {
                checkBasicTutorial();
            }
            
        } 
    }

    public void checkBasicTutorial() {
        
        // Time accumulates only on frames where the action is held, so the 2 seconds need not be
        // continuous.
        timeGoingForward += Time.deltaTime;

        if (timeGoingForward >= 2) {

            labelGui.text = String.Empty;
            
            // Setting -10000 keeps the 2-second test from passing again, so the dialog opens once;
            // case 2 resets the counter to 0 for its own check.
            timeGoingForward = -10000;
            user.setWillMove(false);
            user.setSpin(true);

            ManejadorVentanas.getInstance().showTutorialDialog(Constants.DESC_TUTORIAL[currentStep], listenerDialog);
        }
    }

    public void characterFallen(Character character, bool isBot) {

        // The bot must fall twice: the first fall respawns it and sets it ready, the second opens
        // the next dialog without respawning it. A fallen user is simply respawned.
        if (isBot) {
            
            if (botMoving) {

                labelGui.text = String.Empty;
            
                user.setWillMove(false);
                user.setSpin(true);
                    
                ManejadorVentanas.getInstance().showTutorialDialog(Constants.DESC_TUTORIAL[currentStep], listenerDialog);
            
            } else {

                this.labelGui.text = "WELL DONE, NOW A LITTLE BIT HARDER";

                botMoving = true;
                bot.setReady(true);
                character.spawnCharacter(true);
            }
        } else {
            character.spawnCharacter(true);
        }

    }

    private void destroyOtherObjects() {
        GameObject[] objetosYaCreados;
        // Removes every object currently tagged ObjectsCreated.
        objetosYaCreados = GameObject.FindGameObjectsWithTag("ObjectsCreated");
        for (int i = 0; i < objetosYaCreados.Length; i++) {
            UnityEngine.Object.Destroy(objetosYaCreados[i]);
        }
    }

    public void destroy() {
		PowerUpManager.instance.stopManager();
        destroyOtherObjects();
    }

    public void clicBtn(string itemName) {
        switch (itemName) {
			case "menu":
				this.destroy();
				GameController.instance.returnFromGame(false, 1);
            break;
        }
    }

    /// <summary>
    /// coinTaken and powerUpTaken do the same work: clear the hint, respawn and stop the user, set
    /// it spinning, and open the dialog for the current step.
    /// </summary>
    public void coinTaken() {
        this.labelGui.text = String.Empty;
                user.spawnCharacter(true);
                user.setWillMove(false);
                user.setSpin(true);
            
                ManejadorVentanas.getInstance().showTutorialDialog(Constants.DESC_TUTORIAL[currentStep], listenerDialog);
    }

    public void powerUpTaken() {
        
        this.labelGui.text = String.Empty;
        user.spawnCharacter(true);
        user.setWillMove(false);
        user.setSpin(true);

        ManejadorVentanas.getInstance().showTutorialDialog(Constants.DESC_TUTORIAL[currentStep], listenerDialog);
    }

}
