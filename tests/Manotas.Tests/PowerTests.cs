/*
 * Checks each pet power by starting a horde, destroying its pets and creating one pet with
 * Bot.createBot, then placing that pet and the user and watching positions, angles, colours,
 * strength, mass and components over game time. The pet helper runs a fact's setUp on the new bot
 * before any frame passes, typically setting a power's probability to 100, an amount to 1 or
 * minTimeAttack to 100. Several facts end by checking that the power's component has been removed
 * or its effect undone.
 */
using System;
using UnityEngine;
using Xunit;

// The pets' powers in play, each one's start and end: a pet alone with the user in a running horde
public class PowerTests : GameTest {

	private static User user() {
		return find("User1").GetComponent<User>();
	}

	private static bool airborne(Character c) {
		// More than 0.05 above the platform's height counts as airborne.
		return c.transform.position.y > GameController.posYUser + 0.05f;
	}

	private static float yaw(Character c) {
		return c.transform.eulerAngles.y;
	}

	private static bool playing(Character c, string state) {
		// Checks the animator's layer 0 for a state of that name in the Base layer.
		return c.getAnim().GetCurrentAnimatorStateInfo(0).IsName("Base." + state);
	}

	// A horde whose own pets leave the platform to this one, its fields set before it starts
	private Bot pet(int number, Action<Bot> setUp = null) {
		start("{\"HAS_PLAYED_TUTORIAL\":1}");
		tap("Play");
		Scene.wait(0.5f);
		// Unity destroys these objects at the end of the frame, and the frame wait below lets that
		// happen.
		foreach (Bot other in Play.pets()) UnityEngine.Object.Destroy(other.gameObject);
		Bot bot = Bot.createBot(number);
		// setUp runs before the frame passes, so its values are in place before the pet runs its
		// first update.
		if (setUp != null) setUp(bot);
		Scene.wait(Scene.FRAME);
		return bot;
	}

	[Fact]
	public void freezeStopsThePunchedUserUntilItsTimeIsUp() {
		Bot bot = pet(13, b => { b.GetComponent<Freeze>().probFreeze = 100; b.GetComponent<Freeze>().amount = 1; });
		Color color = user().renderer.material.color;
		Play.place(user(), 0, 0);
		Play.place(bot, 0, 1, 180);
		Scene.wait(0.1f);
		// The user's yaw is taken before spinning. An unchanged yaw after a second of SPIN shows
		// that the user is frozen.
		float frozen = yaw(user());
		Play.hold(Play.SPIN, 1);
		Assert.Equal(frozen, yaw(user()));
		Assert.NotEqual(color, user().renderer.material.color);

		Scene.wait(2);
		Play.hold(Play.SPIN, 0.5f);
		Assert.NotEqual(frozen, yaw(user()));
		Assert.Equal(color, user().renderer.material.color);
		// With amount 1, a single freeze uses up the power and its component is removed. After 2 s
		// the user spins again and gets its colour back.
		Assert.Null(bot.GetComponent<Freeze>());
	}

	[Fact]
	public void increaseSizeGrowsThePetThenShrinksItBack() {
		Bot bot = pet(20, b => b.GetComponent<IncreaseSize>().amountActivations = 1);
		float strength = bot.getStrength();
		Scene.wait(3.1f);
		// The power fires by 3.1 s and grows both scale and strength by 1.5. Five seconds later
		// both are back to their starting values, compared to 3 decimal places.
		Assert.Equal(GameController.initScale * 1.5f, bot.transform.localScale.x, 3);
		Assert.Equal(strength * 1.5f, bot.getStrength(), 3);
		Scene.wait(5);
		Assert.Equal(GameController.initScale, bot.transform.localScale.x, 3);
		Assert.Equal(strength, bot.getStrength(), 3);
		Scene.wait(0.1f);
		Assert.Null(bot.GetComponent<IncreaseSize>());
	}

	[Fact]
	public void mineBearerDropsMinesThatExplodeOnOthersOnceArmed() {
		Bot bot = pet(14, b => { b.minTimeAttack = 100; b.GetComponent<MineBearer>().amount = 1; });
		Play.place(bot, 0, 0);
		Play.place(user(), 0, -3);
		Scene.wait(3.1f);
		GameObject mine = find("Mine(Clone)");
		Assert.NotNull(mine);
		// The mine is dropped where the pet stood, at the centre's x.
		Assert.Equal(Play.at(0, 0).x, mine.transform.position.x, 3);
		Play.place(bot, 4, 4);
		Play.place(user(), 0, -1.5f);
		Play.hold(Play.SMASH, 0.6f);
		// A smash into the mine right away leaves it in place because it is not yet armed. After
		// 1.5 s more, the same smash destroys it.
		Assert.True(mine);

		Play.place(user(), 0, -3);
		Scene.wait(1.5f);
		Play.place(user(), 0, -1.5f);
		Play.hold(Play.SMASH, 0.6f);
		Assert.False(mine);
		Scene.wait(3.1f);
		Assert.Null(find("Mine(Clone)"));
		// After that, no mine is left and, with amount 1, the power's component is gone.
		Assert.Null(bot.GetComponent<MineBearer>());
	}

	[Fact]
	public void blastAlertsThenBlowsAwayThoseAround() {
		Bot bot = pet(16, b => b.minTimeAttack = 100);
		Play.place(bot, 0, 0);
		Play.place(user(), 0, -1.2f);
		Scene.wait(4.1f);
		Assert.True(playing(bot, "prePower"));
		// At 4.1 s the pet plays prePower and the user 1.2 units away has not moved yet. The blast
		// follows within 2.5 s.
		Assert.Equal(Play.at(0, -1.2f), user().transform.position);
		Scene.wait(2.5f);
		Assert.True(Vector3.Distance(user().transform.position, bot.transform.position) > 1.5f);
		// The blast pushes the user more than 1.5 from the pet and records the pet as the last
		// hitter.
		Assert.Equal(bot.name, user().nameLastHit);
		Assert.Null(bot.GetComponent<Blast>());
	}

	[Fact]
	public void angryBlastWaitsForItsThirdHit() {
		Bot bot = pet(24, b => b.minTimeAttack = 100);
		Color color = bot.renderer.material.color;
		for (int hit = 1; hit <= 3; hit++) {
			Assert.Equal(color, bot.renderer.material.color);
			// Each pass moves the user away, then back to 1 unit from the pet, to land one more
			// hit. The pet's colour changes only after the third hit.
			Play.place(user(), 0, -4);
			Scene.wait(0.1f);
			Play.place(bot, 0, 0);
			Play.place(user(), 0, -1);
			Scene.wait(0.1f);
		}
		Assert.NotEqual(color, bot.renderer.material.color);
		Play.place(user(), 0, -1.5f);
		Scene.wait(1.5f);
		Assert.Equal(bot.name, user().nameLastHit);
		Assert.Null(bot.GetComponent<Blast>());
	}

	[Fact]
	public void immovableTakesNoPushesForItsTime() {
		Bot bot = pet(11);
		Scene.wait(5.1f);
		// By 5.1 s the pet's mass is 100000, so the user 1 unit away is moved instead of the pet.
		// After 2 s more the mass is back to 100 and collisions count again.
		Assert.Equal(100000, bot.rigidbody.mass);
		Play.place(bot, 0, 0);
		Play.place(user(), 0, -1);
		Scene.wait(0.2f);
		Assert.Equal(Play.at(0, 0), bot.transform.position);
		Assert.NotEqual(Play.at(0, -1), user().transform.position);
		Play.place(user(), 0, -4);
		Scene.wait(2);
		Assert.Equal(100, bot.rigidbody.mass);
		Assert.True(bot.getReceiveCollision());
	}

	[Fact]
	public void ghostLetsOthersThroughForItsTime() {
		Bot bot = pet(22, b => b.minTimeAttack = 100);
		Play.place(bot, 0, 0);
		Scene.wait(5.1f);
		Assert.True(bot.collider.isTrigger);
		Assert.Equal(0.5f, bot.renderer.material.color.a);
		Play.place(user(), 0, -0.9f);
		Scene.wait(0.2f);
		// While a ghost, the pet is a trigger at half alpha, so a user placed 0.9 units away stays
		// exactly where it was put.
		Assert.Equal(Play.at(0, -0.9f), user().transform.position);
		Play.place(user(), 0, -3);
		Scene.wait(3);
		Assert.False(bot.collider.isTrigger);
		Assert.Equal(1, bot.renderer.material.color.a);
	}

	[Fact]
	public void teleportRespawnsThePetTheUserFaces() {
		Bot bot = pet(18, b => b.GetComponent<Teleport>().probTeleport = 100);
		Play.place(user(), 3, 0, 0);
		Play.place(bot, 3, 1.5f);
		Scene.wait(0.1f);
		// The user faces +z with the pet 1.5 ahead. Within 0.1 s the pet is more than 2 units
		// away, a teleport effect object exists, and the Teleport component stays on the pet.
		Assert.True(Vector3.Distance(bot.transform.position, Play.at(3, 1.5f)) > 2);
		Assert.NotNull(find("Teletransportarse(Clone)"));
		Assert.NotNull(bot.GetComponent<Teleport>());
	}

	[Fact]
	public void attackJumpLeapsAtTheUserThenLands() {
		Bot bot = pet(23, b => {
			b.probAttack = 100;
			b.GetComponent<AttackJump>().probJump = 100;
			// The long timeActivation keeps the pet's Immovable power from firing during the jump.
			b.GetComponent<Immovable>().timeActivation = 100;
		});
		float strength = bot.getStrength();
		Play.place(user(), 0, -2);
		Play.place(bot, 0, 1.8f, 180);
		Assert.True(Play.waitUntil(() => airborne(bot), 3));
		Assert.False(bot.getReceiveCollision());
		// In the air the pet ignores collisions and has double strength. One frame after landing,
		// both are back.
		Assert.Equal(strength * 2, bot.getStrength(), 3);
		Assert.True(Play.waitUntil(() => !airborne(bot), 3));
		Scene.wait(Scene.FRAME);
		Assert.True(bot.getReceiveCollision());
		Assert.Equal(strength, bot.getStrength(), 3);
	}

	[Fact]
	public void eludeJumpHopsWhenTheUserFacesItClose() {
		Bot bot = pet(8, b => { b.minTimeAttack = 100; b.GetComponent<EludeJump>().probJump = 100; });
		Play.place(user(), 0, -1.5f);
		Play.place(bot, 0, 0);
		// With the user facing it from 1.5 units, the pet jumps within 0.2 s. Turning the user
		// away lets it land and go back to spinning.
		Assert.True(Play.waitUntil(() => airborne(bot), 0.2f));
		Play.place(user(), 0, -1.5f, 180);
		Assert.True(Play.waitUntil(() => !airborne(bot), 2));
		Scene.wait(Scene.FRAME);
		Assert.True(playing(bot, "spin"));
	}

	[Fact]
	public void eludeTurnsThePetAsideFromTheUsersWay() {
		Bot bot = pet(10, b => { b.minTimeAttack = 100; b.GetComponent<Elude>().probElude = 100; });
		Play.place(user(), 0, -3);
		Play.place(bot, 0, 0);
		Assert.True(Play.waitUntil(() => !bot.getSpinning(), 2));
		Assert.Equal(Bot.WILL_STOP_FIXED, bot.getState());
		// When the spin stops, the pet's state is WILL_STOP_FIXED and it faces 70 to 120 degrees
		// from the user's forward. Within 0.5 s it has moved more than 0.5 sideways.
		Assert.InRange(Vector3.Angle(bot.transform.forward, user().transform.forward), 70, 120);
		Scene.wait(0.5f);
		Assert.True(Math.Abs(bot.transform.position.x - Play.at(0, 0).x) > 0.5f);
	}

	[Fact]
	public void chargePowerSpinsFastThenChargesStrongerTillTheEdge() {
		Bot bot = pet(15, b => b.minTimeAttack = 100);
		float rotation = bot.getSpeedRotation(), strength = bot.getStrength();
		Play.place(bot, 0, 0);
		Play.place(user(), 0, -3);
		Scene.wait(3.1f);
		// By 3.1 s the pet spins at 900, and once it stops spinning its strength is 1.5 times the
		// start.
		Assert.Equal(900, bot.getSpeedRotation());
		Assert.True(Play.waitUntil(() => !bot.getSpinning(), 3));
		Assert.Equal(strength * 1.5f, bot.getStrength(), 3);
		Play.place(user(), -4, 4);
		Assert.True(Play.waitUntil(() => bot.getSpeedRotation() == rotation, 3));
		Assert.Equal(strength, bot.getStrength(), 3);
		// With the user moved to a corner, the pet's rotation speed and strength return before it
		// falls.
		Assert.False(bot.getFalling());
	}

	[Fact]
	public void followTargetTurnsTheChargingPetTowardTheUserEitherSide() {
		Bot bot = pet(17, b => b.probAttack = 100);
		Play.place(user(), 0, -3);
		Play.place(bot, 0, 2);
		Assert.True(Play.waitUntil(() => !bot.getSpinning(), 3));
		foreach (float side in new[] { 30, -30 }) {
			// The user is put 3 units ahead of the charging pet, 30 degrees to either side. After
			// 0.3 s the pet is still charging and has turned to within 20 degrees of the user.
			user().transform.position = bot.transform.position + Quaternion.Euler(0, side, 0) * bot.transform.forward * 3;
			Scene.wait(0.3f);
			Assert.False(bot.getSpinning());
			Assert.True(Util.getAngleBetweenCharacters(bot.transform, user().transform) < 20, "side " + side);
		}
	}
}
