/*
 * Runs the last-player-standing multiplayer mode: each fall records the fallen slot's finishing
 * place and lowers the count of players still in, and the game ends when one or none remain.
 * During play only player icons are shown and draw just checks each active player's movement.
 * gameOver ranks slots by recorded place onto the parent's shared result labels.
 */
using System;

using UnityEngine;
using com.ethereal.display.components;
public class MultiplayerLastMan : IMultiplayerMode {

	private int numUsers;
	private int currentUsers;
	
	private GameMultiplayer parent;

    private EthLabel[] scoresLabelsGameOver;
    private EthLabel[] playersLabels;

	private int[] positionFall;

	private int countActiveUsers;
	
	private EthTexture[] scoresTextures;  

    public MultiplayerLastMan(GameMultiplayer parent) {
		this.parent = parent;
		this.numUsers = 4;

		this.positionFall = new int[4];

        this.scoresTextures = new EthTexture[4];
        this.countActiveUsers = 0;

		EthComponentManager gui = parent.getGuiGame();

        this.scoresTextures[0] = gui.AddTexture("tex1", 615, 402, "img:Screens/Multiplayer/Hud/1");
        this.scoresTextures[3] = gui.AddTexture("tex4", 615, 1, "img:Screens/Multiplayer/Hud/4");
        this.scoresTextures[1] = gui.AddTexture("tex2", -22, 1, "img:Screens/Multiplayer/Hud/2");
        this.scoresTextures[2] = gui.AddTexture("tex3", -22, 402, "img:Screens/Multiplayer/Hud/3");
		
		for (int i = 0; i < this.numUsers; i++) {
			if (!parent.activeUsers[i]) {
				this.scoresTextures[i].visible = false;
			}
		}

		this.scoresLabelsGameOver = parent.getScoresLabelsGameOver();
        this.playersLabels = parent.getPlayersLabels();

        for (int i = 0; i < this.numUsers; i++) {
            this.positionFall[i] = 0;

            if (parent.activeUsers[i]) {
                this.countActiveUsers++;
            }
        }
        
        this.restart();
    }

    public void restart() {
		this.positionFall = new int[this.numUsers];

		// currentUsers starts from the active-slot count taken once in the constructor.
		this.currentUsers = this.countActiveUsers;
	}

    public void draw() {

		Rect rect;
		for (int i = 0; i < this.numUsers; i++) {
			if (parent.activeUsers[i]) {
				rect = parent.getRectPlayers()[i];
				
				User user = (User) parent.getUserGO(i).GetComponent("User");
				parent.checkMovementPlayer(user, rect);
			}
		}
	}

    private void gameOver() {

        int[] playersIndex = { 0, 1, 2, 3 };
        // The first to fall gets the largest place number and the survivor keeps 0, so an
        // ascending sort puts the survivor first. With four players, falls record 4, 3 and 2,
        // giving {0,2,3,4}. Inactive slots also hold 0 but are skipped, and posY numbers only
        // active rows.
        Array.Sort(this.positionFall, playersIndex);

        int posY = 0;

        for (int i = 0; i < 4; i++) {
            if (parent.activeUsers[playersIndex[i]]) {
                this.scoresLabelsGameOver[i].text = "" + (posY + 1);
                this.playersLabels[i].text = "Player " + (playersIndex[i] + 1);

                this.scoresLabelsGameOver[i].visible = true;
                this.playersLabels[i].visible = true;

                this.scoresLabelsGameOver[i].setY(196 + posY * 40);
                this.playersLabels[i].setY(196 + posY * 40);

                posY++;

            } else {
                this.scoresLabelsGameOver[i].visible = false;
                this.playersLabels[i].visible = false;
            }
        }

        parent.gameOver(this.positionFall);
    }

	public void characterFallen(Character character, bool isBot) {

		// Subtracting 1 here and again in the index maps name suffix 2 to slot 0, as in the other
		// modes.
		int numUser = int.Parse(character.name.Substring(Constants.PREFIX_OBJECT_NAME.Length)) - 1;
	
		// The place stored is how many players were still in before this fall.
		this.positionFall[numUser - 1] = this.currentUsers;

        this.currentUsers--;
        if (this.currentUsers <= 1) {
            this.gameOver();
        }
    }
}
