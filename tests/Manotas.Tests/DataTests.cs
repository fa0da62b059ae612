/*
 * Each test runs the game through GameTest from a saved-data JSON string, taps visible GUI
 * components by name, and checks GameData, the audio stub and the visible component list. Calling
 * restart rebuilds the scene on the same save file with a fresh GameData, so any check made after
 * it reads persisted values.
 */
using UnityEngine;
using Xunit;
using com.ethereal.audio.ethAudio;
using com.ethereal.ethInAppPurchase;

public class DataTests : GameTest {

	[Fact]
	public void shopRefusesAnItemOutOfOrderOrTooDear() {
		// One coin short of COST_BOOTS[1], the price the boot2 purchase is checked against, while
		// boot3 is refused for order before price.
		start("{\"MONEY\":" + (Constants.COST_BOOTS[1] - 1) + "}");
		GameData data = GameData.getInstance();
		tap("Menu");
		tap("boot3");
		tap("Buy");
		Assert.True(showsText("We're sorry!, You can't buy this item if you haven't bought the item before this"));
		// The order refusal offers no cancel, so its single ok closes it.
		Assert.False(shows("cancel"));
		tap("ok");

		tap("boot2");
		tap("Buy");
		// This ok answers the dialog that Buy opened, and the shortage message appears only after
		// it.
		tap("ok");
		Assert.True(showsText("You don't have enough coins to buy this item"));
		Assert.False(data.isItemBought("boot2"));
		Assert.False(data.isItemBought("boot3"));
		// Neither refusal may change anything: no item bought, the saved money kept, and boot1
		// still equipped.
		Assert.Equal(Constants.COST_BOOTS[1] - 1, data.getMoney());
		Assert.Equal("boot1", data.getBootEquipped());
	}

	[Fact]
	public void equippingAGloveOrHelmetChangesOnlyItsKind() {
		// ITEMS is a comma-separated list with a trailing comma.
		start("{\"ITEMS\":\"glove1,helmet1,boot1,glove2,helmet3,\"}");
		GameData data = GameData.getInstance();
		tap("Menu");
		tap("glove2");
		tap("Equipglove2");
		tap("helmet3");
		tap("Equiphelmet3");
		Assert.Equal("glove2", data.getGloveEquipped());
		Assert.Equal("helmet3", data.getHelmetEquipped());
		Assert.Equal("boot1", data.getBootEquipped());
		// The skill arrays are indexed from zero, so glove2 reads index 1 and helmet3 reads index
		// 2.
		Assert.Equal(Constants.VALUE_SKILL_GLOVES[1], data.getCurrentStrength());
		Assert.Equal(Constants.VALUE_SKILL_HELMETS[2], data.getCurrentResistance());
	}

	[Fact]
	public void gameDataKeepsItsValuesAcrossARestart() {
		start("{\"MONEY\":100}");
		GameData data = GameData.getInstance();
		Assert.True(data.buyItem("glove2"));
		data.equipItem("glove2");
		data.setStageSelected(3);
		data.setPlayerSelected(2);
		data.setMusic(30);
		data.setEffects(60);

		restart();
		data = GameData.getInstance();
		Assert.Equal(100 - Constants.COST_GLOVES[1], data.getMoney());
		Assert.True(data.isItemBought("glove2"));
		Assert.Equal("glove2", data.getGloveEquipped());
		Assert.Equal(3, data.getStageSelected());
		Assert.Equal(2, data.getPlayerSelected());
		// The volumes are read back from the audio stub, so startup must reapply them from the
		// save.
		Assert.Equal(30, EthAudio.getInstance().musicVolume);
		Assert.Equal(60, EthAudio.getInstance().effectsVolume);
		// Stage 3 being selected shows in the rebuilt scene as the object Mundo4.
		Assert.NotNull(find("Mundo4"));
	}

	[Fact]
	public void petsFoundCountOnlyNewPets() {
		start("{\"PETS\":2}");
		GameData data = GameData.getInstance();
		// With PETS at 2, pets 1 and 2 count as already found, and pet 3 counts as new only the
		// first time it falls.
		Assert.False(data.petFallen(1));
		Assert.False(data.petFallen(2));
		Assert.True(data.petFallen(3));
		Assert.False(data.petFallen(3));
		Assert.Equal(3, data.getAmountPetsUnlocked());
		restart();
		Assert.Equal(3, GameData.getInstance().getAmountPetsUnlocked());
	}

	[Fact]
	public void paidPackAddsItsCoinsAndRemovesAds() {
		start("{\"MONEY\":10}");
		// This is set after start because restart resets the stub to unpaid answers.
		EthInAppPurchase.getInstance().setTestAnswer(true);
		tap("Store");
		tap(Constants.IDS_INAPP_PURCHASE[1]);
		// The expected total is the 10 saved coins plus the pack's COINS_X_ITEM_BOUGHT[1].
		int money = 10 + Constants.COINS_X_ITEM_BOUGHT[1];
		Assert.Equal(money, GameData.getInstance().getMoney());
		Assert.True(showsText("$" + money));
		Assert.False(showsText("The purchase was not made"));
		tap("ok");
		tap("Back");
		Assert.False(shows("Store"));

		restart();
		Assert.Equal(money, GameData.getInstance().getMoney());
		Assert.False(shows("Store"));
		Assert.True(shows("Share"));
	}

	[Fact]
	public void utilNumbersBotsAndMeasuresAngles() {
		Assert.Equal(12, Util.getNumberOfBot("Bot12(Clone)"));
		Assert.Equal(3, Util.getNumberOfBot("Bot3"));

		start();
		Scene.wait(0.1f);
		Transform user = find("User1").transform;
		Bot bot = Bot.createBot(9);
		Scene.wait(0.02f);
		Transform pet = bot.transform;
		// The bot stands 3 units behind the user on z. With all angles zero it faces the user and
		// gives 0; turned 180 it gives 180, each to one decimal place.
		pet.position = user.position + new Vector3(0, 0, -3);
		pet.eulerAngles = Vector3.zero;
		Assert.Equal(0, Util.getAngleBetweenCharacters(pet, user), 1);
		pet.eulerAngles = new Vector3(0, 180, 0);
		Assert.Equal(180, Util.getAngleBetweenCharacters(pet, user), 1);

		// FollowTarget turns toward a target 30 degrees to either side
		FollowTarget follow = bot.GetComponent<FollowTarget>();
		// Both sides are tried. Five attack steps from 30 degrees must end between 15 and 25, a
		// turn toward the user of 5 to 15 degrees in all.
		foreach (float side in new[] { -30f, 30f }) {
			pet.eulerAngles = new Vector3(0, side, 0);
			bot.setState(Bot.WILL_ATTACK);
			for (int i = 0; i < 5; i++) {
				follow.takeActionAttacking();
			}
			Assert.InRange(Util.getAngleBetweenCharacters(pet, user), 15f, 25f);
		}
	}

	[Fact]
	public void dialogsAnswerOnlyForThemselves() {
		start();
		// Escape opens the quit dialog, and its cancel must neither quit the game nor leave the
		// dialog up.
		Scene.key(KeyCode.Escape);
		tap("cancel");
		Assert.False(Application.quitCalled);
		Assert.False(showsText("Do you want to quit this game?"));
		Assert.True(shows("Play"));

		tap("Menu");
		tap("FreeCoins");
		// Two taps open two dialogs, and the first ok must close only its own, leaving exactly one
		// ok.
		tap("FreeCoins");
		tap("ok");
		Assert.Single(screen().FindAll(c => c[1] == "ok"));
		tap("ok");
		Assert.False(shows("ok"));
		Assert.True(shows("GoToPets"));
	}
}
