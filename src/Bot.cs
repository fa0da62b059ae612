using UnityEngine;
using com.ethereal.audio.ethAudio;
using com.ethereal.util;

public class Bot : Character {

	// Attack the target
	public const int WILL_ATTACK = 0;

	// Going to some angle
	public const int WILL_GO_ANGLE = 1;

	// Stopping
	public const int WILL_STOP_FIXED = 2;

	// Angle difference tolerance to attack
	private const float DIFF_ANGLES_ATTACK = 0.4f;

	// User to attack or hurt
	private Transform target;

	// In game instance
	private User user;

	// Controlling state of the bot
	private int state;

	// Angle to go
	private float nextAngle;

	// Last angle of the Turtle shell
	private float lastAngle;	

	// Last moment a next angle was set
	private float lastTimeNextAngle;

	// Stop limit to the Bot instantly stop
	private float stopLimit;
			
	// Last time the Bot moved (in move state)
	private float lastTimeMoved;

	// Initial strength of the bot
	public float botStrength;		

	// Initial resistance of the bot
	public float botResistance;		

	// Initial speed of the bot
	public float botSpeed;	

	// Initial speed to the bot turn around
	public float botSpeedRotation;	

	// Initial radius of the bot
	public float botRadius;		

	// Probability in % to the Bot suicide
	public int probSuicide;

	// Probability in % to the Bot attack
	public int probAttack;

	// Minimum elapsed time to the Bot to attack
	public float minTimeAttack;

	// Probability in % to the Bot leave coins when fall
	public int probLeaveCoins;

	// Minimum coins to the bot drop
	public int minCoins;

	//==============================================
	// Sytem methods
	//==============================================

	/**
	 * Called once this script is gonna start
	 */
	void Start () {
		// Call to start all attributes
		base.Start();

		// Start spinning
		startSpin(false);
	}

	/**
	 * Called once at the script start
	 */
	void Awake() {
		// Set the initial state
		state = WILL_ATTACK;

		// Set all attributes to the Player character
		setSpeed(botSpeed);
		setStrength(botStrength, false);
		setResistance(botResistance, false);
		setSpeedRotation(botSpeedRotation);
		setRadiusCharacter(botRadius);

		// Reset the name the character made last hit
		nameLastHit = null;

		// Load the user instance and the target reference
		user = GameObject.Find("User1").GetComponent<User>();
		// A GameObject named "User1" must already exist when Awake runs, or both lookups fail.
		target = GameObject.Find("User1").transform;
	}

	//==============================================
	// Normal methods
	//==============================================

	/**
	 * Start spinning without stop
	 */
	public void startSpin(bool findAgain) {

		// At the beginning it stops
		if (nameLastHit == null) {
			// Only the first spin after Awake, when nameLastHit is still null, starts from rest.
			// After a hit, the bot keeps its velocity.
			this.rigidbody.velocity = Vector3.zero;
		}

		// Decide attack or go to an angle
		bool attack = com.ethereal.util.EthUtils.Eth.isMeetingProbability(probAttack, false);
		if (attack) {
			state = WILL_ATTACK;
		} else {

			// Determine last angle and reset the timer if didnt come auto from decideAddress
			if (!findAgain) {
				// A fresh decision records the current heading and restarts the minTimeAttack
				// delay. A retry from decideAddress keeps both, so it picks again from the
				// original heading.
				lastAngle = transform.rotation.eulerAngles.y;
				lastTimeMoved = 0;
			}

			// Reset the timer
			lastTimeNextAngle = 0;

			// Define a angle to go
			nextAngle = lastAngle - UnityEngine.Random.Range(140, 220);

			// Random.Range with int arguments excludes 220, so nextAngle is lastAngle minus 140 to
			// 219. Since lastAngle is in [0, 360), the result is above -220, and adding 360 once
			// is enough to bring it back into range. For example, 100 - 180 = -80 becomes 280.
			if (nextAngle < 0) {
				nextAngle += 360;
			}

			// Reset the state
			state = WILL_GO_ANGLE;
		}

		// Prepare a limit to stops
		findStopLimit();

		// Start to spin
		setSpin(true);
	}

	/**
	 * If the bot is directed to the target (User)
	 */
	public bool isAimingUser() {

		// Find the angle between center of the characters
		float diffAngle = Util.getAngleBetweenCharacters(this.transform, this.getTarget());

		// If the value is less than a defined threshold return true
		if (diffAngle < 8) {
			return true;
		}

		return false;
	}

	/**
	 * Decide how action according to the state
	 */
	private void decideAddress() {

		// Do nothing when Bot cant attack
		if (lastTimeMoved < minTimeAttack)	{
			// Until minTimeAttack has elapsed, the bot keeps spinning and only counts time. No
			// state is acted on yet.
			lastTimeMoved += Time.deltaTime;
		} else if (this.currentPower == null) {
			switch (state) {
			case WILL_ATTACK:
				// Unlike WILL_GO_ANGLE, this state has no timeout. The spin stops only once the
				// target is in line.
				if (isAimingUser()) {
					setSpin(false);
				}
				break;
			case WILL_GO_ANGLE:
				// Stop at the angle defined
				if (transform.rotation.eulerAngles.y > nextAngle - 20 && transform.rotation.eulerAngles.y < nextAngle + 20) {
					setSpin(false);
				} else {
					// Count elapsed time trying to evade
					lastTimeNextAngle += Time.deltaTime;
					// If the bot has not reached the ±20 window within 3 seconds, it picks a new
					// angle without resetting lastAngle or the attack delay.
					if (lastTimeNextAngle > 3) {
						startSpin(true);
					}
				}
				break;
			}
		}
	}

	/**
	 * Find a stop limit
	 */
	private void findStopLimit() {

		// Get a default stop limit
		stopLimit = 1;

		// Chek the state now
		switch (state) {
		case WILL_ATTACK:

			// Only if isnt aiming the target
			if (!isAimingUser()) {

				// Make the bot stop more faster
				stopLimit = UnityEngine.Random.Range(1, 3.5f);
			}
			break;
		case WILL_GO_ANGLE:

			// Determine a probability to the bot suicide
			bool suicide = com.ethereal.util.EthUtils.Eth.isMeetingProbability(probSuicide, false);
			if (suicide) {
				// A zero limit looks ahead only by the speed, so the bot keeps going until it is
				// closer to the edge.
				stopLimit = 0;
			} else {
				// Make the bot stop more later in this case
				stopLimit = UnityEngine.Random.Range(1, 3.5f);
			}
			break;
		}
	}

	/**
	 * Decide whether to stop according to the current position
	 */
	private void decideStop() {
		// shouldStop is true when there is no ground under the look-ahead point. The bot then
		// re-decides and spins again instead of moving on.
		if (this.currentPower == null && this.shouldStop()) {

			// Otherwise start spinning again
			startSpin(false);
		}
	}

	/**
	 * Check if is time to stop
	 */
	public bool shouldStop() {

		// Get a position ahead of the Bot nose
		UnityEngine.Vector3 posLookingAhead = gameObject.transform.position + this.transform.forward * (stopLimit + this.getSpeed());

		// Test if the character will be above the ground
		bool CollisionWhenForward = Physics.CheckCapsule(posLookingAhead, posLookingAhead + new Vector3(0,-20,0), this.getRadiusCharacter(), whatIsGround);

		// Return if should stop
		return !CollisionWhenForward;
	}

	/**
	 * According to the time passing and the sight painting
	 * but it does in an equalized way, checking the time interval
	 */
	void FixedUpdate() {

		// Do nothing while the game is over or paused
		if (GameController.instance.getGameOver() || GameController.instance.getPause()) {
			// Returning here also skips base.FixedUpdate, so the character logic freezes while
			// paused or after game over.
			return;
		}

		base.FixedUpdate();

		// Set a velocity on an interval
		if (!this.getFalling()) {

			// Try to make the turtle shell spin
			if (getSpinning()) {

				// Decide addr
				decideAddress();
			} else {

				// Try to decide whether stops
				decideStop();
			}
		}
	}

	//==============================================
	// Event methods
	//==============================================
	public override void OnFalling() {

		// Make a probability test
		bool probLeave = com.ethereal.util.EthUtils.Eth.isMeetingProbability(probLeaveCoins, false);

		// Check if the bot has a probability to leave coins
		if (probLeave) {

			// Make a minimum number of coins
			for (int i = 0; i < minCoins; i ++) {
				// A minCoins of zero or less drops nothing, even when the probability test passes.
				createCoin();
			}
		}
	}
	/**
	 * Create a coin
	 */
	private void createCoin() {

		// Reference the object
		GameObject coin;

		// Get the position of the Bot
		UnityEngine.Vector3 posBot = gameObject.transform.position;

		// Get the position of the spawn point
		UnityEngine.Vector3 posSpawnPoint = GameObject.Find("SpawnPoint").transform.position;

		// This is a distance toward the spawn point, not a velocity. It grows by 0.5 to 1 each
		// time no ground is found within 20 units below.
		float speed = 1;

		// Set a range of position to spaw the coins
		posBot.x += UnityEngine.Random.Range(0.5f, 2.5f);
		posBot.z += UnityEngine.Random.Range(0.5f, 2.5f);

		// Set the initial position Y
		posBot.y = GameController.posYUser;

		// Make the tarface to come closer the fence
		UnityEngine.Vector3 posClosestToFence = UnityEngine.Vector3.MoveTowards(posBot, posSpawnPoint, speed);

		// Instance a coin
		coin = (GameObject) UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Coin"));

		// Find the probable y position above or below the ground
		UnityEngine.Vector3 down = transform.TransformDirection(Vector3.down);

		// Loop to adjust leave the corn in the closest position
		while(!Physics.Raycast(posClosestToFence, down, 20f, whatIsGround)) {

			// Sum a speed weight
			speed += UnityEngine.Random.Range(0.5f, 1f);

			// Sum the float which make the tarface to come closer the fence
			posClosestToFence = UnityEngine.Vector3.MoveTowards(posBot, posSpawnPoint, speed);
		} 

		// Sum a little height to the fence
		posClosestToFence.y += 0.5f;

		// The sound plays once per coin created.
		EthAudio.getInstance(null).playEffect("Audio/fx/leaveCoin");

		// Set the position
		coin.transform.position = posClosestToFence;
	}

	//==============================================
	// Getters and Setters
	//==============================================

	/**
	 * Returns the target reference
	 */
	public override Transform getTarget () {
		return target;
	}

	/**
	 * Return the user instance
	 */
	public User getUser() {
		return user;
	}

	/**
	 * Set the stop limit instantly
	 */
	public void setStopLimit(float limit) {
		stopLimit = limit;
	}

	/**
	 * Set the current state
	 */
	public void setState(int state) {

		this.state = state;
	}

	/**
	 * Get the current state
	 */
	public int getState() {
		return this.state;
	}

	/**
	 * Instance a bot
	 */
	public static Bot createBot(int botNumber) {

		// Instance the object
		GameObject instance = (GameObject) UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Game/BotPrefabs/Bot" + botNumber));

		// Reference the script
		Bot bot = (Bot) instance.GetComponent("Bot");

		// Make the bot the same size of the player
		instance.transform.localScale = new UnityEngine.Vector3(GameController.initScale, GameController.initScale, GameController.initScale);

		// Set all the attributes
		bot.setStrength(Constants.STRENGTH_PETS[botNumber - 1], true);
		// Instantiate has already run Awake with the prefab's values, so these calls override
		// them. Start runs later, so startSpin sees the probabilities set here. botNumber is
		// 1-based: it must be at least 1 and within the length of every Constants array, and a
		// prefab Bot<botNumber> must exist.
		bot.setSpeed(Constants.SPEED_PETS[botNumber - 1]);
		bot.setResistance(Constants.RESISTANCE_PETS[botNumber - 1], true);
		bot.probSuicide = Constants.PETS_PROB_SUICIDE[botNumber - 1];
		bot.probAttack = Constants.PETS_PROB_ATTACK[botNumber - 1];
		bot.minTimeAttack = Constants.PETS_MIN_TIME_ATTACK[botNumber - 1];
		bot.probLeaveCoins = Constants.PETS_PROB_LEAVE_COINS[botNumber - 1];
		// In the tutorial, a bot that drops coins drops exactly one.
		bot.minCoins = GameController.type == GameController.TYPE_TUTORIAL ? 1 : Constants.PETS_MIN_COINS[botNumber - 1];

		// Set the number
		bot.number = botNumber;

		// Spawn the character
		bot.spawnCharacter(true);

		// Return the instance
		return bot;
	}
}
