/*
 * Checks the main menu and its screens by tapping named controls and pressing the back key, then
 * asserting on what the screen shows, on GameData and EthAudio, and on the menu character. Each
 * fact begins with start, some with saved money or pets as JSON, and the settings fact calls
 * restart to see what persists.
 */
using UnityEngine;
using Xunit;
using com.ethereal.audio.ethAudio;

public class MenuTests : GameTest {

	[Fact]
	public void mainMenuStartsWithItsButtonsAndTheCharacter() {
		start();
		foreach (string button in new[] { "Multiplayer", "Menu", "Conf", "Help", "Play", "Store", "Share" }) {
			Assert.True(shows(button), button);
		}
		Scene.wait(1);
		User user = find("User1").GetComponent<User>();
		// After a second the menu character is standing on the platform, not falling.
		Assert.False(user.getFalling());
	}

	[Fact]
	public void backKeyGoesBackAndOnMainAsksToQuit() {
		start();
		tap("Conf");
		Scene.key(KeyCode.Escape);
		Assert.True(shows("Play"));
		Assert.False(shows("sliMusic"));
		Scene.key(KeyCode.Escape);
		Assert.True(showsText("Do you want to quit this game?"));
		// The back key on the main menu only asks first, and Application.quitCalled turns true
		// only after ok.
		Assert.False(Application.quitCalled);
		tap("ok");
		Assert.True(Application.quitCalled);
	}

	[Fact]
	public void settingsKeepEachVolumeUnderItsLabel() {
		start();
		tap("Conf");
		Scene.slide("sliMusic", 20);
		Scene.slide("sliEffects", 80);
		EthAudio audio = EthAudio.getInstance();
		// The slider named sliMusic sets effectsVolume and sliEffects sets musicVolume, as the
		// assertions expect.
		Assert.Equal(20, audio.effectsVolume);
		Assert.Equal(80, audio.musicVolume);
		tap("Back");
		Assert.True(shows("Play"));

		restart();
		// After restart the same EthAudio reference still reads both values, and the sliders show
		// 20 and 80 again.
		Assert.Equal(20, audio.effectsVolume);
		Assert.Equal(80, audio.musicVolume);
		tap("Conf");
		Assert.Equal("20", text("sliMusic"));
		Assert.Equal("80", text("sliEffects"));
	}

	[Fact]
	public void choosingACharacterRebuildsTheMenuCharacter() {
		start();
		GameObject before = GameController.currentUser;
		tap("Menu");
		tap("GoToCharater");
		tap("4Player");
		tap("start");
		// Tapping 4Player and start selects player 1 and goes back to the menu screen.
		Assert.Equal(1, GameData.getInstance().getPlayerSelected());
		Assert.True(shows("GoToCharater"));
		tap("Back");
		Scene.wait(0.1f);
		Assert.NotSame(before, GameController.currentUser);
		Assert.False(before);
		// Leaving the menu destroys the old character and puts a new one in place, found under the
		// same name, User1.
		Assert.Same(GameController.currentUser, find("User1"));
	}

	[Fact]
	public void choosingAStageMakesItTheActiveOne() {
		start("{\"PETS\":" + Constants.PETS_X_STAGE[1] + "}");
		tap("Menu");
		tap("GoToStage");
		// Scene.tap returns false for a control that can't be tapped: with PETS_X_STAGE[1] pets
		// found, stage3 stays locked.
		Assert.False(Scene.tap("stage3"));
		tap("stage2");
		tap("Back");
		// Selecting stage2 stores 2, and Mundo3 replaces Mundo1 once the menu is left.
		Assert.Equal(2, GameData.getInstance().getStageSelected());
		tap("Back");
		Assert.Equal("Mundo3", GameController.instance.getCurrentStage().name);
		Assert.NotNull(find("Mundo3"));
		Assert.Null(find("Mundo1"));
	}

	[Fact]
	public void petsGalleryDescribesAFoundPetOnly() {
		start("{\"PETS\":1}");
		tap("Menu");
		tap("GoToPets");
		// With one pet found, only pet 1's entry can be tapped.
		Assert.False(Scene.tap("2"));
		tap("1");
		Assert.StartsWith("Brainless pets", text("DescPet"));
	}

	[Fact]
	public void shopBuysAnItemAndEquipsABoughtOne() {
		start("{\"MONEY\":50}");
		tap("Menu");
		tap("boot2");
		tap("Buy");
		tap("ok");
		GameData data = GameData.getInstance();
		// Buying takes COST_BOOTS[1] from the money, equips boot2 at once and shows the new
		// balance.
		Assert.Equal(50 - Constants.COST_BOOTS[1], data.getMoney());
		Assert.True(data.isItemBought("boot2"));
		Assert.Equal("boot2", data.getBootEquipped());
		Assert.True(showsText("$" + data.getMoney()));
		Assert.True(showsText("Equipped"));

		tap("boot1");
		tap("Equipboot1");
		Assert.Equal("boot1", data.getBootEquipped());
		// Equipping boot1 sets the speed to VALUE_SKILL_BOOTS[0].
		Assert.Equal(Constants.VALUE_SKILL_BOOTS[0], data.getCurrentSpeed());
	}

	[Fact]
	public void freeCoinsWithNoVideoSaysSo() {
		start();
		tap("Menu");
		tap("FreeCoins");
		// With no video to show, FreeCoins only gives a message, and ok returns to the same
		// screen.
		Assert.True(showsText("We're sorry, there is not a video to show in this moment, try again later."));
		tap("ok");
		Assert.False(showsText("We're sorry, there is not a video to show in this moment, try again later."));
		Assert.True(shows("FreeCoins"));
	}

	[Fact]
	public void storeUnpaidPackChangesNothingAndBackReturns() {
		start("{\"MONEY\":10}");
		tap("Store");
		tap(Constants.IDS_INAPP_PURCHASE[0]);
		Assert.True(showsText("The purchase was not made"));
		Assert.Equal(10, GameData.getInstance().getMoney());
		tap("ok");
		tap("Back");
		Assert.True(shows("Play"));

		tap("Menu");
		tap("GetCoins");
		// GetCoins reached from the Menu screen returns there on Back, to GoToPets rather than to
		// main.
		Assert.True(shows(Constants.IDS_INAPP_PURCHASE[5]));
		tap("Back");
		Assert.True(shows("GoToPets"));
	}

	[Fact]
	public void shareStaysOnMain() {
		start();
		tap("Share");
		Assert.True(shows("Play"));
		Assert.True(shows("Share"));
	}
}
