/*
 * Drives the game through touches, the back key and taps on named controls, as xUnit facts, then
 * checks what the screen, the scene and the game's static state show. Play holds the moves every
 * fact shares: screen points for buttons and quadrants, placing characters by their offset from
 * the platform's centre, holding a touch for some game time, and polling frame by frame until a
 * condition holds. GameTests builds on Play and on the GameTest base. Most facts call start,
 * sometimes with saved data as JSON, tap controls in the order a player would, and assert on shown
 * texts, pets found in the scene and GameData. Its helpers read screen rows by position: first
 * entry a kind, second a name, third the shown text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing as a player does: screen points, the platform's places, waiting for the game
static class Play {
	// The horde's buttons and the multiplayer players' quadrants, on the screen (origin bottom left)
	public static readonly Vector2 SPIN = new Vector2(60, 160), SMASH = new Vector2(870, 160);
	public static readonly Vector2 USER3 = new Vector2(100, 540), USER5 = new Vector2(800, 540);

	/// <summary>
	/// Every point gets GameController.posYUser as its height, the same height the tests compare
	/// against to tell a fallen or airborne character from one on the platform.
	/// </summary>
	public static Vector3 at(float dx, float dz) {
		return new Vector3(Scene.CENTER_X + dx, GameController.posYUser, Scene.CENTER_Z + dz);
	}

	// A character put at (dx, dz) from the platform's centre, still, facing yaw degrees (0: +z, 90: +x)
	public static void place(Character c, float dx, float dz, float yaw = 0) {
		c.transform.position = at(dx, dz);
		c.transform.eulerAngles = new Vector3(0, yaw, 0);
		// Zeroing the velocity stops momentum from before the move from carrying the character on
		// from its new spot.
		c.rigidbody.velocity = Vector3.zero;
	}

	public static Character player(int n) {
		// Players are found by object name. In the multiplayer facts, joining with 2Player and
		// 3Player makes User3 and User4, shown as Player 2 and Player 3 in rankings, while User1
		// and User2 are absent.
		return GameObject.Find("User" + n).GetComponent<Character>();
	}

	public static Bot[] pets() {
		// Each Bot in the scene counts as a pet, in the lookup's order; callers that need an order
		// sort, as petNumbers does.
		return UnityEngine.Object.FindObjectsOfType(typeof(Bot)) as Bot[];
	}

	public static void hold(Vector2 point, float seconds) {
		// A hold lets the game run for the given seconds, so the tests also use it to wait while
		// the touch lasts.
		Scene.touch(point.x, point.y, seconds);
	}

	public static bool waitUntil(Func<bool> done, float seconds) {
		// Runs the scene one FRAME at a time while the condition is false, for at most seconds of
		// game time, and does not wait at all when seconds is 0 or less. The last call checks
		// again, so a condition that turns true on the final frame still counts.
		for (float t = 0; t < seconds && !done(); t += Scene.FRAME) Scene.wait(Scene.FRAME);
		return done();
	}

	// A player (the user unless said) walks into something lying on the platform
	public static void walkInto(GameObject thing, int n = 1, Vector2? button = null) {
		Character walker = player(n);
		Vector3 p = new Vector3(thing.transform.position.x, GameController.posYUser, thing.transform.position.z);
		// The walker stands 1.5 units from the thing, on the side toward the platform's centre,
		// facing it. Example: a thing at 4 units along +x from the centre puts the walker at 2.5.
		// A thing exactly at the centre gives a zero direction, so the walker stands on it.
		walker.transform.position = p + (at(0, 0) - p).normalized * 1.5f;
		walker.transform.LookAt(p);
		// At most 20 presses of 0.1 s each, two seconds in all. It stops once the thing is
		// destroyed, which a Unity object reports by testing false. Multiplayer callers pass their
		// own quadrant instead of SMASH.
		for (int i = 0; i < 20 && thing; i++) hold(button ?? SMASH, 0.1f);
	}
}

// The games: the tutorial, the horde and its stages, multiplayer and its modes, coins and power-ups
public class GameTests : GameTest {

	/// <summary>
	/// Saved data that marks the tutorial as played, so Play goes straight to the horde instead of
	/// the tutorial.
	/// </summary>
	private const string PLAYED = "{\"HAS_PLAYED_TUTORIAL\":1}";

	private static int[] petNumbers() {
		// Sorted, so the level checks do not depend on the order in which the scene returns the
		// pets.
		return Play.pets().Select(b => b.number).OrderBy(n => n).ToArray();
	}

	// The value shown right after a caption
	private static string besides(string caption) {
		List<string[]> rows = screen();
		int i = rows.FindIndex(r => r[2] == caption);
		Assert.True(i >= 0, caption + " is not on the screen");
		// Fails the test when the caption is missing. A caption on the last row would make rows[i
		// + 1] throw.
		return rows[i + 1][2];
	}

	private static void fallOff(Character c) {
		// Seven units along x is past the edge in these tests. throwOff and push use 5 as a spot
		// still at the edge.
		Play.place(c, 7, 0);
	}

	// The user pushes the pet, at the edge, off the platform, then goes back to the centre
	private static void throwOff(Character pet) {
		Play.place(pet, 5, 0);
		Play.place(Play.player(1), 3.9f, 0, 90);
		// The user stands 1.1 units inside the pet, facing +x toward it. Smash repeats in 0.1 s
		// steps, at most ten times, until the pet has dropped more than 0.2 below the platform's
		// height.
		for (int i = 0; i < 10 && pet.transform.position.y > GameController.posYUser - 0.2f; i++) Play.hold(Play.SMASH, 0.1f);
		// Moving the user back to the centre keeps it from following the pet off the edge.
		Play.place(Play.player(1), 0, 0);
	}

	[Fact]
	public void tutorialTeachesSpinSmashThrowCoinAndPowerUpThenStartsTheHorde() {
		start();
		tap("Play");
		Assert.True(showsText(Constants.DESC_TUTORIAL[0]));
		tap("ok");
		Play.hold(Play.SPIN, 2.5f);
		Assert.True(showsText(Constants.DESC_TUTORIAL[1]));
		tap("ok");
		Play.hold(Play.SMASH, 2.5f);
		Assert.True(showsText(Constants.DESC_TUTORIAL[2]));
		tap("ok");

		Bot pet = find("Bot1(Clone)").GetComponent<Bot>();
		throwOff(pet);
		// The same pet is thrown twice. The first throw brings the harder round and the second
		// brings the next tutorial page.
		Assert.True(Play.waitUntil(() => showsText("WELL DONE, NOW A LITTLE BIT HARDER"), 5));
		throwOff(pet);
		Assert.True(Play.waitUntil(() => showsText(Constants.DESC_TUTORIAL[3]), 5));
		tap("ok");

		Vector3 coin = find("Coin(Clone)").transform.position;
		// Platform offsets map to screen pixels at 40 per unit around (480, 320). Example: a coin
		// 2 units along +x and 1 along -z from the centre is touched at (560, 280).
		Scene.touch(480 + (coin.x - Scene.CENTER_X) * 40, 320 + (coin.z - Scene.CENTER_Z) * 40, Scene.FRAME);
		Assert.Equal(1, GameData.getInstance().getMoney());
		Assert.True(showsText(Constants.DESC_TUTORIAL[4]));
		Play.place(Play.player(1), -5, -5);
		tap("ok");

		Play.walkInto(find("PowerUp3(Clone)"));
		Assert.True(showsText(Constants.DESC_TUTORIAL[5]));
		// The tutorial counts as played only once its last page is dismissed, and dismissing that
		// page starts the horde at level 1.
		Assert.False(GameData.getInstance().didPlayedTutorial());
		tap("ok");
		Assert.True(GameData.getInstance().didPlayedTutorial());
		Assert.Equal(GameController.TYPE_HORDE, GameController.type);
		Assert.True(showsText("LVL 1"));
	}

	[Fact]
	public void fallingInTheTutorialPutsTheUserBack() {
		start();
		tap("Play");
		tap("ok");
		fallOff(Play.player(1));
		// Unity's Vector3 == compares within a small tolerance, so this waits for the user to be
		// set back at the centre itself.
		Assert.True(Play.waitUntil(() => Play.player(1).transform.position == Play.at(0, 0), 5));
		Assert.False(Play.player(1).getFalling());
		Assert.False(GameController.instance.getGameOver());
	}

	[Fact]
	public void tutorialFromHelpHasAWayBackToTheMenu() {
		start(PLAYED);
		tap("Help");
		Assert.True(showsText(Constants.DESC_TUTORIAL[0]));
		tap("ok");
		tap("menu");
		Assert.True(shows("Play"));
		Assert.True(GameController.isInMain);
	}

	[Fact]
	public void backKeyInAGamePausesItAndResumeGoesOn() {
		start(PLAYED);
		tap("Play");
		Scene.wait(1);
		Scene.key(KeyCode.Escape);
		Assert.True(shows("resume") && shows("quit"));
		// Rotations are taken while paused and again a second later. They must stay equal while
		// paused and differ 0.1 s after resume.
		Quaternion[] turns = Play.pets().Select(p => p.transform.rotation).ToArray();
		Scene.wait(1);
		Assert.Equal(turns, Play.pets().Select(p => p.transform.rotation).ToArray());
		tap("resume");
		Assert.False(shows("resume"));
		Scene.wait(0.1f);
		Assert.NotEqual(turns, Play.pets().Select(p => p.transform.rotation).ToArray());
	}

	[Fact]
	public void quittingFromThePauseAsksFirstThenReturnsToMain() {
		start(PLAYED);
		tap("Play");
		Scene.wait(1);
		Scene.key(KeyCode.Escape);
		tap("quit");
		Assert.True(showsText("Are you sure you want to quit this game?"));
		tap("cancel");
		Assert.True(shows("resume"));
		tap("quit");
		tap("ok");
		Assert.True(shows("Play"));
		Scene.wait(0.1f);
		// After quitting, the short wait comes before checking that no pet is left in the scene.
		Assert.Empty(Play.pets());
	}

	[Fact]
	public void quittingEndsTheGameBeforeTheMenuCharacterMeetsACoinLeftOnItsSpot() {
		start(PLAYED);
		tap("Play");
		Play.place(Play.player(1), 0, 0);
		GameObject coin = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Coin"));
		// The coin goes at fixed world coordinates rather than an offset from the centre. Money
		// still 0 afterwards shows that quitting ended the game before the coin could be
		// collected. The coin itself must be gone too.
		coin.transform.position = new Vector3(-2.12f, GameController.posYUser, -8.95f);
		Scene.key(KeyCode.Escape);
		tap("quit");
		tap("ok");
		Scene.wait(0.1f);
		Assert.Equal(0, GameData.getInstance().getMoney());
		Assert.False(coin);
	}

	[Fact]
	public void hordeLevelsGrowTillTheUserFallsThenRestartOrMenu() {
		start(PLAYED);
		tap("Play");
		Scene.wait(0.5f);
		// 30 points of WEIGHT_X_PET: a pair of pet 2 (20), a pair of pet 1 (10)
		Assert.Equal(new[] { 1, 1, 2, 2 }, petNumbers());
		Assert.True(showsText("LVL 1"));
		Bot[] level1 = Play.pets();
		// The four level 1 pets go off at once, at z offsets -3, -1, 1 and 3.
		for (int i = 0; i < level1.Length; i++) Play.place(level1[i], 7, i * 2 - 3);
		Assert.True(Play.waitUntil(() => showsText("LVL 2"), 6));
		Scene.wait(0.5f);
		// 50 points: pets 3 (35), 1 (10), 1 again
		Assert.Equal(new[] { 1, 1, 1, 1, 3, 3 }, petNumbers());

		fallOff(Play.player(1));
		Assert.True(Play.waitUntil(() => shows("restart"), 6));
		// Only the four level 1 pets were thrown. No stage was unlocked, so no Congrats appears.
		Assert.Equal("4", besides("Pets Thrown"));
		Assert.False(showsText("Congrats"));

		tap("restart");
		Assert.False(shows("restart"));
		Scene.wait(0.5f);
		Assert.Equal(new[] { 1, 1, 2, 2 }, petNumbers());
		Assert.True(showsText("LVL 1"));
		Assert.False(Play.player(1).getFalling());

		fallOff(Play.player(1));
		// A second fall brings game over again, this time left through its menu button.
		Assert.True(Play.waitUntil(() => shows("menu"), 6));
		tap("menu");
		Assert.True(shows("Play"));
		Assert.True(GameController.isInMain);
	}

	[Fact]
	public void gameOverLeadsToTheCoinStoreOrWithTenCoinsToTheShopsTutorial() {
		start(PLAYED);
		tap("Play");
		fallOff(Play.player(1));
		Assert.True(Play.waitUntil(() => shows("coins"), 6));
		Assert.False(shows("Tutorial"));
		tap("coins");
		Assert.True(shows(Constants.IDS_INAPP_PURCHASE[0]));

		// With 10 coins, game over offers the shop's tutorial instead of coins, and store leads to
		// the shop with FreeCoins and boot2.
		start("{\"HAS_PLAYED_TUTORIAL\":1,\"MONEY\":10}");
		tap("Play");
		fallOff(Play.player(1));
		Assert.True(Play.waitUntil(() => shows("Tutorial"), 6));
		tap("store");
		Assert.True(shows("FreeCoins"));
		Assert.True(shows("boot2"));
	}

	[Fact]
	public void findingTheStagesLastPetUnlocksAndSelectsTheNextStage() {
		// One pet short of stage 2, playing stage 3 whose pets are all new
		start("{\"HAS_PLAYED_TUTORIAL\":1,\"PETS\":" + (Constants.PETS_X_STAGE[0] - 1) + ",\"STAGE\":2}");
		tap("Play");
		Scene.wait(0.5f);
		fallOff(Play.pets()[0]);
		// One more pet found reaches the count that PETS_X_STAGE[0] requires.
		Assert.True(Play.waitUntil(() => GameData.getInstance().getAmountPetsUnlocked() == Constants.PETS_X_STAGE[0], 6));
		fallOff(Play.player(1));
		Assert.True(Play.waitUntil(() => showsText("Congrats"), 6));
		// The stage selection counts from 0 while the stage objects are named from Mundo1, so
		// selection 1 loads Mundo2 and Mundo3 is no longer present.
		Assert.Equal(1, GameData.getInstance().getStageSelected());
		Assert.NotNull(find("Mundo2"));
		Assert.Null(find("Mundo3"));
		tap("ok");
		Assert.False(showsText("Congrats"));
	}

	[Fact]
	public void coinsPetsLeaveAreTakenByATouchOrByWalkingOverThem() {
		start(PLAYED);
		tap("Play");
		Scene.wait(0.5f);
		Bot[] ones = Play.pets().Where(p => p.number == 1).ToArray();
		fallOff(ones[0]);
		// The lambda relies on Unity's conversion of an object to bool, which is true once the
		// coin exists.
		Assert.True(Play.waitUntil(() => find("Coin(Clone)"), 2));
		GameObject coin = find("Coin(Clone)");
		Vector3 p = coin.transform.position;
		Scene.touch(480 + (p.x - Scene.CENTER_X) * 40, 320 + (p.z - Scene.CENTER_Z) * 40, Scene.FRAME);
		Assert.False(coin);
		Assert.Equal(1, GameData.getInstance().getMoney());
		// The control named 0 shows the money.
		Assert.Equal("1", text("0"));

		// The other number 1 pet goes 7 units along -z, off the platform, to leave a second coin.
		Play.place(ones[1], 0, -7);
		Assert.True(Play.waitUntil(() => find("Coin(Clone)"), 2));
		Play.walkInto(find("Coin(Clone)"));
		Assert.Equal(2, GameData.getInstance().getMoney());
	}

	// Multiplayer from the main menu: these players join, the mode, stage 1; then the countdown
	private void multiplayer(string mode, params string[] joins) {
		start();
		tap("Multiplayer");
		foreach (string join in joins) tap(join);
		tap("start");
		tap(mode);
		tap("start");
		tap("stage0");
		// Three seconds cover the countdown, which starts at 3 and lowers the shown number once a
		// second.
		Scene.wait(3);
	}

	// Touched in its quadrant, a player goes for another put at the edge
	private static void push(int pusher, Vector2 quadrant, int victim) {
		Play.place(Play.player(victim), 5, 0);
		Play.place(Play.player(pusher), 3.9f, 0, 90);
		// The victim is put at the edge and the pusher 1.1 units inside it facing +x. A 0.3 s
		// touch in the pusher's quadrant sends it forward.
		Play.hold(quadrant, 0.3f);
	}

	// The two players' scores, in their labels' order
	private static string scores() {
		// The first two Label rows named 0, their texts joined with a space, for example "1 -1".
		return string.Join(" ", screen().Where(r => r[0] == "Label" && r[1] == "0").Take(2).Select(r => r[2]));
	}

	// The game over's ranking from the top, "Player N:value"
	private static string ranking() {
		List<string[]> rows = screen();
		List<string> ranks = new List<string>();
		for (int i = 0; i < rows.Count - 1; i++) {
			// Each row named Player1 holds a player's caption, and the row after it holds that
			// player's value. The loop stops one row early so that rows[i + 1] exists.
			if (rows[i][1] == "Player1") ranks.Add(rows[i][2] + ":" + rows[i + 1][2]);
		}
		return string.Join(" ", ranks);
	}

	[Fact]
	public void multiplayerSetupJoinsPlayersWithTheirPetsThenCountsDown() {
		start();
		tap("Multiplayer");
		tap("2Player");
		tap("3Player");
		tap("32");
		tap("43");
		tap("start");
		tap("1Type");
		tap("start");
		tap("stage0");
		Assert.Null(find("User1"));
		Assert.Null(find("User2"));
		Assert.NotNull(find("User3"));
		Assert.NotNull(find("User4"));
		// Seats that did not join hold -1. The two joined seats hold the choices tapped as 32 and
		// 43.
		Assert.Equal(new[] { -1, 2, 3, -1 }, GameController.playersSelected);
		Assert.Equal("3", text("3"));

		Vector3 before = Play.player(3).transform.position;
		Play.hold(Play.USER3, 1);
		// During the countdown a touch does not move the player, and the number still goes down.
		Assert.Equal(before, Play.player(3).transform.position);
		Assert.Equal("2", text("3"));

		Assert.True(Play.waitUntil(() => !shows("3"), 2.5f));
		Vector3 other = Play.player(4).transform.position;
		Play.hold(Play.USER3, 0.5f);
		// After the countdown the same touch moves only player 3, and player 4 stays where it was.
		Assert.True(Vector3.Distance(before, Play.player(3).transform.position) > 0.5f);
		Assert.Equal(other, Play.player(4).transform.position);
	}

	[Fact]
	public void multiplayerPreselectsEachSeatsFirstPetAndTheFirstMode() {
		start();
		tap("Multiplayer");
		tap("2Player");
		tap("3Player");
		// Each joined seat starts with its first choice selected, shown by the Toggles 12 and 13.
		Assert.Contains(screen(), c => c[0] == "Toggle" && c[1] == "12" && c[2] == "selected");
		Assert.Contains(screen(), c => c[0] == "Toggle" && c[1] == "13" && c[2] == "selected");
		tap("start");
		Assert.Equal("selected", text("1Type"));
		tap("start");
		tap("Back");
		// Going Back from the stage screen keeps 1Type selected.
		Assert.Equal("selected", text("1Type"));
		tap("start");
		tap("stage0");
		// With no choice tapped, both joined seats hold 0.
		Assert.Equal(new[] { -1, 0, 0, -1 }, GameController.playersSelected);
		Assert.Equal(GameController.MULTIPLAYER_FIRST_POINTS, GameController.multiplayerType);
		Assert.Equal("3", text("3"));
	}

	[Fact]
	public void quittingAMultiplayerGameReturnsToItsStageScreenWhereTheStageStartsItAgain() {
		multiplayer("1Type", "2Player", "3Player");
		tap("Back");
		tap("quit");
		tap("ok");
		Assert.True(shows("stage0"));
		// A touch on the stage screen after quitting starts no game, so no pets appear.
		Play.hold(new Vector2(700, 500), 0.1f);
		Scene.wait(0.5f);
		Assert.Empty(Play.pets());
		Assert.True(shows("stage0"));
		// still selected: the first tap unselects it and starts nothing
		tap("stage0");
		Assert.True(shows("stage0"));
		tap("stage0");
		Assert.Equal("3", text("3"));
		Assert.NotNull(find("User3"));
		Assert.NotNull(find("User4"));
	}

	[Fact]
	public void multiplayerNeedsTwoPlayersJoined() {
		start();
		tap("Multiplayer");
		tap("2Player");
		tap("start");
		Assert.True(showsText("Sorry, to play there must be at least 2 players"));
		tap("ok");
		tap("3Player");
		// 3close removes the seat that just joined, leaving one player again.
		tap("3close");
		tap("start");
		Assert.True(showsText("Sorry, to play there must be at least 2 players"));
		tap("ok");
		tap("3Player");
		tap("start");
		Assert.True(shows("1Type"));
	}

	[Fact]
	public void multiplayerPauseWaitsForTheCountdownAndRestartStartsAfresh() {
		start();
		tap("Multiplayer");
		tap("2Player");
		tap("3Player");
		tap("start");
		tap("1Type");
		tap("start");
		tap("stage0");
		Scene.key(KeyCode.Escape);
		// The back key does nothing during the countdown, so the pause appears only once play has
		// started.
		Assert.False(shows("resume"));
		Scene.wait(3);
		push(3, Play.USER3, 4);
		Assert.True(Play.waitUntil(() => scores() == "1 0", 5));
		Scene.key(KeyCode.Escape);
		Assert.True(shows("resume"));
		tap("restart");
		// Restart sets the scores back to 0, starts the countdown again and puts player 3 at its
		// multiplayer start, index 1.
		Assert.Equal("0 0", scores());
		Assert.Equal("3", text("3"));
		Assert.Equal(new Vector3(GameController.posCharactersMultiplayerX[1], GameController.posYUser,
			GameController.posCharactersMultiplayerZ[1]), Play.player(3).transform.position);
	}

	[Fact]
	public void firstToTenCreditsPushesChargesOwnFallsAndEndsWithTheRanking() {
		multiplayer("1Type", "2Player", "3Player");
		push(3, Play.USER3, 4);
		Assert.True(Play.waitUntil(() => scores() == "1 0", 5));
		// Two seconds pass before player 4 falls by itself, so the push is no longer credited and
		// the faller loses a point.
		Scene.wait(2);
		fallOff(Play.player(4));
		Assert.True(Play.waitUntil(() => scores() == "1 -1", 5));
		for (int i = 2; i <= 10; i++) {
			Scene.wait(2);
			push(3, Play.USER3, 4);
			// Each push comes two seconds after the last one. The loop accepts either the new
			// score or game over, and game over comes at ten.
			Assert.True(Play.waitUntil(() => scores() == i + " -1" || shows("GAME OVER"), 5), "push " + i);
		}
		Assert.True(shows("GAME OVER"));
		Assert.Equal("Player 2:10 Player 3:-1", ranking());
	}

	[Fact]
	public void aHitOlderThanTwoSecondsNoLongerCreditsThePusher() {
		multiplayer("1Type", "2Player", "3Player");
		Play.place(Play.player(4), 0, 0);
		Play.place(Play.player(3), -1.2f, 0, 90);
		Play.hold(Play.USER3, 0.3f);
		Assert.Equal("User3", Play.player(4).nameLastHit);
		// The hit is recorded with the pusher's name, but after 2.5 s a fall gives the pusher
		// nothing and costs the faller 1.
		Scene.wait(2.5f);
		fallOff(Play.player(4));
		Assert.True(Play.waitUntil(() => scores() == "0 -1", 5));
	}

	[Fact]
	public void lastManStandingRanksPlayersByWhenTheyFell() {
		multiplayer("2Type", "2Player", "3Player", "4Player");
		Play.place(Play.player(3), -7, 0);
		// Waiting until player 3 is 4 units below the platform confirms the fall. One fall among
		// three players does not end the game.
		Assert.True(Play.waitUntil(() => Play.player(3).transform.position.y < GameController.posYUser - 4, 5));
		Assert.False(shows("GAME OVER"));
		push(5, Play.USER5, 4);
		Assert.True(Play.waitUntil(() => shows("GAME OVER"), 5));
		// The last player left ranks first. Those who fell rank by when they fell: User4, pushed
		// last, comes second and User3, who fell first, comes third.
		Assert.Equal("Player 4:1 Player 3:2 Player 2:3", ranking());
	}

	[Fact]
	public void mostPointsInAMinuteEndsAtSixtySeconds() {
		multiplayer("3Type", "2Player", "3Player");
		fallOff(Play.player(4));
		Scene.wait(59.5f);
		Assert.False(shows("GAME OVER"));
		// The control named 60 shows 1 at 59.5 s. The game ends by 60.5 s, and the single fall
		// that nobody was credited with leaves -1.
		Assert.Equal("1", text("60"));
		Scene.wait(1);
		Assert.True(shows("GAME OVER"));
		Assert.Equal("Player 2:0 Player 3:-1", ranking());
	}

	[Fact]
	public void aPowerUpPutDownInAGameGivesItsPowerToThePlayerWalkingIntoIt() {
		multiplayer("1Type", "2Player", "3Player");
		// Power-ups are put down within 11 s. power holds a component's name, so
		// GetComponent(string) tells whether a player has the power.
		Assert.True(Play.waitUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(PowerUp)).Length > 0, 11));
		PowerUp powerUp = (UnityEngine.Object.FindObjectsOfType(typeof(PowerUp)) as PowerUp[])[0];
		Assert.Null(Play.player(3).GetComponent(powerUp.power));
		Play.walkInto(powerUp.gameObject, 3, Play.USER3);
		Assert.False(powerUp);
		Assert.NotNull(Play.player(3).GetComponent(powerUp.power));
		Assert.Null(Play.player(4).GetComponent(powerUp.power));
		// With the seed the manager draws PowerUp3: the player grows
		Assert.Equal("IncreaseSize", powerUp.power);
		Scene.wait(0.5f);
		// The grown scale is compared to 3 decimal places.
		Assert.Equal(GameController.initScale * 1.5f, Play.player(3).transform.localScale.x, 3);

		// A ghost power taken by a player (not a pet) makes it a ghost
		Assert.True(Play.waitUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(PowerUp)).Length > 0, 11));
		powerUp = (UnityEngine.Object.FindObjectsOfType(typeof(PowerUp)) as PowerUp[])[0];
		// The power is overwritten before it is taken, so this part checks the ghost effect
		// whichever power was drawn.
		powerUp.power = "Ghost";
		Play.place(Play.player(4), 4, -4);
		Play.walkInto(powerUp.gameObject, 3, Play.USER3);
		Assert.True(Play.waitUntil(() => Play.player(3).collider.isTrigger, 0.5f));
		// A ghost player becomes a trigger and is drawn at half alpha.
		Assert.Equal(0.5f, Play.player(3).renderer.material.color.a);
	}
}
