/*
 * Runs the first-to-ten-points multiplayer mode for four slots: each fall gives a point to the
 * last hitter, or takes one from a player who fell unhit, and reaching 10 ends the game. draw,
 * called by the parent, checks each active player's movement against its rect and refreshes its
 * score label until game over. gameOver ranks active slots by score onto the parent's shared
 * result labels and passes the scores to the parent.
 */
using System;

using UnityEngine;
using com.ethereal.display.components;

public class MultiplayerFirstPoints : IMultiplayerMode {

	private int[] scorePlayers;
	private int numUsers;

	private GameMultiplayer parent;

	private EthLabel[] scoresLabels;
	private EthTexture[] scoresTextures;

	private EthLabel[] scoresLabelsGameOver;
	private EthLabel[] playersLabels;

    public MultiplayerFirstPoints(GameMultiplayer parent) {
		this.parent = parent;
		this.numUsers = 4;
		
		this.scorePlayers = new int[4];
		this.scoresLabels = new EthLabel[4];
		this.scoresTextures = new EthTexture[4];
		this.scoresLabelsGameOver = parent.getScoresLabelsGameOver();
		this.playersLabels = parent.getPlayersLabels();
		
		EthComponentManager gui = parent.getGuiGame();
		
		// Labels at x 610 are right-aligned and those at x 65 left-aligned; each icon sits 44 px
		// above its label, 5 px to the right on one side and 87 px to the left on the other.
		this.scoresLabels[0] = gui.AddLabel("0", 610, 446, "fontColor:0.52_0.0_0.69,fontSize:22,font:Fonts/badankadonk,align:MiddleRight,decorateColor:0.3_0.3_0.3");
		this.scoresLabels[3] = gui.AddLabel("0", 610, 45, "fontColor:0.53_0.14_0.1,fontSize:22,font:Fonts/badankadonk,align:MiddleRight,decorateColor:0.3_0.3_0.3");
		this.scoresLabels[1] = gui.AddLabel("0", 65, 45, "fontColor:0.0_0.45_0.81,fontSize:22,font:Fonts/badankadonk,align:MiddleLeft,decorateColor:0.3_0.3_0.3");
		this.scoresLabels[2] = gui.AddLabel("0", 65, 446, "fontColor:0.5_0.69_0.0,fontSize:22,font:Fonts/badankadonk,align:MiddleLeft,decorateColor:0.3_0.3_0.3");
		
		// se calcula el alto un poco apoximado.
		this.scoresTextures[0] = gui.AddTexture("tex1", this.scoresLabels[0].x + 5, this.scoresLabels[0].y - 44, "img:Screens/Multiplayer/Hud/1");
		this.scoresTextures[3] = gui.AddTexture("tex4", this.scoresLabels[3].x + 5, this.scoresLabels[3].y - 44, "img:Screens/Multiplayer/Hud/4");
		this.scoresTextures[1] = gui.AddTexture("tex2", this.scoresLabels[1].x - 87, this.scoresLabels[1].y - 44, "img:Screens/Multiplayer/Hud/2");
		this.scoresTextures[2] = gui.AddTexture("tex3", this.scoresLabels[2].x - 87, this.scoresLabels[2].y - 44, "img:Screens/Multiplayer/Hud/3");
		
		for (int i = 0; i < this.numUsers; i++) {
			if (!parent.activeUsers[i]) {
				this.scoresLabels[i].visible = false;
				this.scoresTextures[i].visible = false;
			}
		}

		this.restart();
	}

    public void restart() {
		// A fresh array sets all four scores to zero.
		this.scorePlayers = new int[this.numUsers];

		this.draw();
	}
	
	public void draw() {

		Rect rect;
		for (int i = 0; i < this.numUsers; i++) {
			if (parent.activeUsers[i]) {
				rect = parent.getRectPlayers()[i];
				
				User user = (User) parent.getUserGO(i).GetComponent("User");
				parent.checkMovementPlayer(user, rect);
				
				if (!GameController.instance.getGameOver()) {
					this.scoresLabels[i].text = "" + this.scorePlayers[i];
				}
			}
		}
	}

    private void gameOver() {

        int[] playersIndex = { 0, 1, 2, 3 };
        // Array.Sort orders scores ascending and moves playersIndex alongside, so scorePlayers[k]
        // then belongs to player playersIndex[k]; index = 3 - i walks from the top score down.
        // Example: {2,10,0,5} becomes {0,2,5,10} with indices {2,0,3,1}, so row 0 shows Player 2
        // with 10. Ties come out in no defined order, and scorePlayers stays reordered until
        // restart.
        Array.Sort(this.scorePlayers, playersIndex);
			
        int index;
        int posY = 0;
        for (int i = 0; i < 4; i++) {

            index = 3 - i;
            
            if (parent.activeUsers[playersIndex[index]]) {
                this.scoresLabelsGameOver[i].text = "" + this.scorePlayers[index];
                this.playersLabels[i].text = "Player " + (playersIndex[index] + 1);
                
                this.scoresLabelsGameOver[i].visible = true;
                this.playersLabels[i].visible = true;
                
                // Only active players advance posY, so visible rows stack 40 px apart from y 196
                // without gaps.
                this.scoresLabelsGameOver[i].setY(196 + posY * 40);
                this.playersLabels[i].setY(196 + posY * 40);
                
                posY++;
                
            } else {
                this.scoresLabelsGameOver[i].visible = false;
                this.playersLabels[i].visible = false;
            }
        }
        
        parent.gameOver(this.scorePlayers);
    }
	
	public void characterFallen(Character character, bool isBot) {
		
		String name = character.nameLastHit;
		int numUser;
		
		// A null nameLastHit means an unhit fall, so the faller loses a point; otherwise the
		// hitter gains one. The name suffix minus 2 is the slot, e.g. suffix 5 gives slot 3.
		if (name == null) {
			numUser = int.Parse(character.name.Substring(Constants.PREFIX_OBJECT_NAME.Length));
			this.scorePlayers[numUser - 2]--;
		} else {
			numUser = int.Parse(name.Substring(Constants.PREFIX_OBJECT_NAME.Length));
			this.scorePlayers[numUser - 2]++;
		}
		
		if (this.scorePlayers[numUser - 2] >= 10) {
			this.gameOver();
		}
		
		character.spawnCharacter(true);
	}
}
