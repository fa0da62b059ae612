/*
 * Drives one fighter each physics step. While it is falling, FixedUpdate only runs the fall
 * animation. Otherwise, when the game is running and the character is ready, it pushes the
 * character forward or rotates it, checks that there is still ground under it, punches nearby
 * players and lets its powers act. Powers are the IPower components found on the same object at
 * Start. The power holding control (currentPower) is asked first; if none holds it, the list is
 * polled in order until one returns true. Hits on other characters push them by this strength
 * minus their resistance, and spawnCharacter puts the character back on free ground after a fall.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using EthUtils = com.ethereal.util.EthUtils;
using EthAudio = com.ethereal.audio.ethAudio.EthAudio;

public class Character : MonoBehaviour {


	public static int SCREEN_WIDTH = 960;
	public static int SCREEN_HEIGHT = 640;
	
	/// <summary>
	/// Set false once the fall animation has started so it starts only once per fall;
	/// spawnCharacter sets it back to true.
	/// </summary>
	private bool fallEnds = true;
	/// <summary>
	/// Read by the other character in its OnCollisionEnter: while false, hits on this character
	/// fire no events, no push and no hit sound.
	/// </summary>
	private bool willReceiveCollision = true;
	private bool willMove = true;

	private float speed;
	private float speedRotation;

	/// <summary>
	/// strength is the scaled value used for pushing; realStrength keeps the raw value given to
	/// setStrength, which is what getStrength returns.
	/// </summary>
	private float strength;
	private float realStrength;

	/// <summary>
	/// resistance is the scaled value subtracted from an attacker's strength; realResistance keeps
	/// the raw input.
	/// </summary>
	private float resistance;
	private float realResistance;

	//Real values for reset
	private float initStrength;
	private float initResistance;

	private float initScale;

	private bool isFalling;
	private bool isSpinning;

	public string nameLastHit;
	public float lastTimeHit;
	public int number;

	private Color initColor;

	private bool grounded;
	public LayerMask whatIsGround;
	public LayerMask playersLayer;
	
	private float radiusCharacter;
	private float radiusCollider;

	private Animator anim;


	/// <summary>
	/// Polled front to back, so the order gives priority; addPower inserts at the front.
	/// </summary>
	private List<IPower> powers;
	public IPower currentPower;
	/// <summary>
	/// Set by removePower so a polling loop stops walking the list it was iterating once that list
	/// has changed.
	/// </summary>
	private bool didRemovePower;

	private Vector3 spawnPosition;

	private bool isPS3;

	/// <summary>
	/// While false, FixedUpdate skips movement, ground checks and powers, unless the character is
	/// falling.
	/// </summary>
	private bool isReady = true;

	private GameObject indicatorPrefab;

	/// <summary>
	/// Makes the velocity damping of an idle user character happen once per stop rather than on
	/// every step.
	/// </summary>
	private bool hasStopped;

	// Use this for initialization
	protected void Start () {
		isFalling = false;

		anim = GetComponent<Animator>();
		anim.SetBool("isSpinning",true);
		anim.Play("spin");
		
		CapsuleCollider capsuleCollider = (CapsuleCollider)gameObject.collider;
		// The capsule radius scaled by the x scale, used as the sphere radius in
		// verifyPunchAnimation.
		radiusCollider = capsuleCollider.radius*transform.localScale.x;

		hasStopped = false;

		initScale = transform.localScale.x;

		//Get powers
		powers = null;
		EthUtils.Eth.GetInterfaces<IPower>(out powers, gameObject);
		// Every power gets this character before it is polled, so the powers can read and change
		// its stats.
		foreach(IPower power in powers){
			power.setBotReference(this);
		}
		currentPower = null;
		didRemovePower = false;

		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		if(renderers.Length > 0){
			// If there are no renderers, initColor stays all zero, and spawnCharacter then skips
			// the re-tint.
			initColor = renderers[0].material.color;
		}
	}


	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.GetComponent<Character>() != null){ //PlayerObject
			Character otherCharacter = collision.gameObject.GetComponent<Character>();


			// The other side's flag decides this; when it is off, only the hit effect below still
			// spawns.
			if(otherCharacter.getReceiveCollision()){//Where players have to collide
				float angleBetweenPlayers = Util.getAngleBetweenCharacters(transform, collision.transform);
				// Angles under 40 count as a punch and over 90 as a side collision; between 40 and
				// 90 neither event fires, but the push still happens.
				if(angleBetweenPlayers < 40){//Punch
					OnPunchEvt(otherCharacter);
				}
				else if(angleBetweenPlayers > 90){//Collision
					OnCollisionEvt(otherCharacter);
				}

				
				//Make the push
				float force = strength - otherCharacter.getResistance();
				if(force < 0){
					force = 0;
				}

				collision.rigidbody.AddForce(collision.contacts[0].normal * -1f * force, ForceMode.VelocityChange);
				
				// FixedUpdate counts lastTimeHit down from 2 seconds and then clears this name.
				nameLastHit = collision.collider.name;
				lastTimeHit = 2f;
				
				EthAudio.getInstance().playEffect("Audio/fx/hit");

				if(!isBot() && (otherCharacter.isBot())){
					EthAudio.getInstance().playEffect("Audio/Pets/Bot" + otherCharacter.number);
				}
			}

			GameObject hit = (GameObject) Instantiate(Resources.Load("Game/Powers/Hit"));
			hit.transform.position = collision.contacts[0].point;
		}
		else if(collision.collider.name.StartsWith("Mundo")){
			jumping = false;
			forceByExplosion = false;
		}
    }

	private bool jumping;
	private bool forceByExplosion;

	void OnCollisionExit(Collision collision){
		if(collision.collider.name.StartsWith("Mundo")){
			jumping = true;
		}
	}

	public void punch(){
		anim.SetBool("punch",true);
		// The coroutine clears the punch flag 0.5 seconds later.
		StartCoroutine(StopPunch(0.5F));
	}

	public IEnumerator StopPunch(float waitTime){
		yield return new WaitForSeconds(waitTime);
		anim.SetBool("punch",false);
	}
	


	protected void FixedUpdate () {
		if(isFalling){
			// The fall animation starts once the character is 0.2 below posYUser; on the next step
			// the else branch clears isFalling again, so that flag only acts as a one-step
			// trigger.
			if(!anim.GetBool("isFalling") && fallEnds){
				if(transform.position.y < (GameController.posYUser - 0.2F)){
					anim.SetBool("stopFall",false);
					anim.SetBool("isFalling",true);
					fallEnds = false;
				}
			}
			else{
				anim.SetBool("isFalling",false);
			}

			gameObject.collider.isTrigger = false;
		}
		else{
			if(GameController.instance.getGameOver() || GameController.instance.getPause() || !isReady){
				return;
			}



			if(willMove){
				// Bots move forward whenever they are not spinning; a user character moves only
				// while smashing.
				if(isSmashing || (isBot() && !isSpinning)){//Smash
					if(isJumping()){
						// In the air the push is a fifth of speed, and a sixth while the collider
						// is a trigger. While forceByExplosion is set, no push is given; on the
						// ground the flag is cleared instead, so one step is skipped.
						if(!forceByExplosion){
							rigidbody.AddForce(transform.forward * (speed/5.0F),ForceMode.VelocityChange);
						}
					}
					else{
						if(!forceByExplosion){
							if(gameObject.collider.isTrigger)
								rigidbody.AddForce(transform.forward * speed/6.0F,ForceMode.VelocityChange);
							else
								rigidbody.AddForce(transform.forward * speed,ForceMode.VelocityChange);
						}
						else{
							forceByExplosion = false;
						}
					}

					hasStopped = false;
				}
				else if(isSpinning){//Spin
					hasStopped = false;
					if(!isPS3 && !forceByExplosion){
						transform.Rotate(Vector3.down * Time.deltaTime * speedRotation);
					}
				}
				else if(!isBot() && !forceByExplosion && !hasStopped){//Character is not controlled by player and not moves
					hasStopped = true;

					if(GameController.type != GameController.TYPE_MULTIPLAYER){
						rigidbody.velocity = rigidbody.velocity / (1F + (0.75F*(GameData.getInstance().getNumBootEquipped()-1)));
					}
						
				}
			}

			checkIfFall();

			if(lastTimeHit > 0){//to reset who pushed the character
				lastTimeHit-= Time.deltaTime;
				if(lastTimeHit <= 0){
					nameLastHit = null;
				}
			}

			verifyPunchAnimation();
			verifyPowers();
		}
	}

	private void verifyPowers(){
		if(getSpinning()){//The character is spinning
			hasControlAPowerSpinning();
		}
		else{
			hasControlAPowerAttacking();
		}
	}

	/// <summary>
	/// A ray is cast down from one unit above the character, up to 20 units, against the ground
	/// layer. If it misses, a capsule reaching 2 units down is tested. The character falls when
	/// both miss, or when the ray misses and it is below posYUser − 0.1.
	/// </summary>
	private void checkIfFall(){
		Vector3 down = transform.TransformDirection(Vector3.down);
		Vector3 offSetPosition = new Vector3(0,1,0);
		grounded = Physics.Raycast(gameObject.transform.position + offSetPosition, down, 20, whatIsGround.value);
		if(!grounded){//If raycast doesn't reach the world
			grounded = Physics.CheckCapsule(gameObject.transform.position,gameObject.transform.position+ new Vector3(0,-2,0), radiusCharacter, whatIsGround.value);
			if(!grounded || transform.position.y < (GameController.posYUser - 0.1F)){
				isFalling = true;
				//disable indicator
				
				if(indicatorPrefab != null){
					indicatorPrefab.SetActive(false);
				}

				gameObject.collider.isTrigger = false;
				rigidbody.useGravity = true;
				
				// OnFalling is a virtual hook, called after gravity is turned on and before the
				// velocity is zeroed.
				OnFalling();
				
				rigidbody.velocity = Vector3.zero;
				
				spawnPosition = GameObject.Find("SpawnPoint").transform.position;
				
				Vector3 forceDirection = transform.position - spawnPosition;
				
				// Pushes the character 3 units per second away from SpawnPoint, so it drops
				// outward.
				rigidbody.AddForce(forceDirection.normalized *3 ,ForceMode.VelocityChange);
				
				if(isBot()){
					EthAudio.getInstance().playEffect("Audio/fx/botFall");
				}
				else{
					EthAudio.getInstance().playEffect("Audio/fx/userFall");
				}
				
				// Ignoring the stage collider lets the character drop through the stage;
				// spawnCharacter turns the collision back on.
				Physics.IgnoreCollision(gameObject.collider, GameController.instance.getCurrentStage().GetComponentInChildren<Collider>());
			}
		}
	}

	private void verifyPunchAnimation(){
		// A sphere one unit ahead, on the players layer, is tested only while the punching state
		// is not already playing; the first collider other than its own triggers a punch.
		if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Base.punching")){//Verify if player has collision with other player
			Collider[] hitColliders = Physics.OverlapSphere(gameObject.transform.position + transform.forward,radiusCollider,playersLayer.value);
			foreach (Collider hitCollider in hitColliders){
				if(hitCollider != gameObject.collider){//Just collide with other players
					punch(); //Then punch

					break;
				}
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.name == "TriggerFall"){
			GameController.instance.characterFallen(this);
		}
	}


	public void spawnCharacter(bool removePowers = true){
		if((Vector4)initColor!=Vector4.zero){
			EthUtils.Eth.TintGameObject(gameObject, initColor);
		}

		Physics.IgnoreCollision(gameObject.collider, GameController.instance.getCurrentStage().GetComponentInChildren<Collider>(), false);
		
		
		// A revive can pass false to keep the current powers.
		if(removePowers){//When a c haracter is revived, he only should lost his fall
			removeAllPowers();
		}
		//Reset strengh, resistance and scale
		gameObject.transform.localScale = new Vector3(GameController.initScale,GameController.initScale,GameController.initScale);
		// Passed without isInitial, so the stored base values stay as they are for the next
		// respawn.
		setStrength(getInitStrength());
		setResistance(getInitResistance());
		setWillMove(true);

		//Spawn character
		spawnPosition = GameObject.Find("SpawnPoint").transform.position;
		Vector3 oldPosition = spawnPosition;
		int iter = 0;
		// Wanders by random steps of up to ±2 on x and z, adding up, until no player is within
		// radiusCharacter and there is ground within 4 units below; after 20 tries it starts again
		// from SpawnPoint.
		while(Physics.CheckSphere(spawnPosition,radiusCharacter,playersLayer.value) || !Physics.CheckCapsule(spawnPosition,spawnPosition+ new Vector3(0,-4,0), radiusCharacter, whatIsGround.value)){
			//Which one not collide and touch floor
			spawnPosition = spawnPosition + new Vector3(Random.Range(-2F,2F),0,Random.Range(-2F,2F));
			iter++;
			if(iter >= 20){
				spawnPosition = oldPosition;
				iter=0;
			}
		}

		gameObject.transform.position = spawnPosition;

		if(!isBot()){//User reappears and his indicator too
			
			anim.SetBool("isFalling",false);
			
			if(indicatorPrefab != null){
				indicatorPrefab.SetActive(true);
			}
		}
		
		rigidbody.velocity = Vector3.zero;
		
		isFalling = false;

		if(anim != null){
			anim.SetBool("isSpinning",true);
			anim.SetBool("stopFall",true);
			anim.Play("spin");
		}

		if(isBot()){
			setSpin(true);
		}

		fallEnds = true;
	}


	/// <summary>
	/// The controlling power keeps control while it returns true and loses it on its first false.
	/// Otherwise the first power in the list to return true takes control. If a power removed
	/// itself during its call (as Blast does), the pass ends for this step.
	/// </summary>
	private bool hasControlAPowerSpinning(){
		//Can do action
		if(currentPower != null){
			bool result = currentPower.takeActionSpinning();
			
			if(!result){
				currentPower = null;
			}
			
			return result;
		}
		else{
			bool result = false;
			foreach(IPower power in powers){
				result = power.takeActionSpinning();

				if(result){
					currentPower = power;
					return true;
				}
				else{
					if(didRemovePower){//Some power was removed, break foreach
						didRemovePower = false;
						break;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same control rules as the spinning path, using takeActionAttacking.
	/// </summary>
	private bool hasControlAPowerAttacking(){
		//Can do action
		if(currentPower != null){
			bool result = currentPower.takeActionAttacking();
			
			if(!result){
				currentPower = null;
			}
			
			return result;
		}
		else{
			bool result = false;
			foreach(IPower power in powers){
				result = power.takeActionAttacking();
				
				if(result){
					currentPower = power;
					return true;
				}
				else{
					if(didRemovePower){//Some power was removed, break foreach
						didRemovePower = false;
						break;
					}
				}
			}
		}
		return false;
	}

	public void removeAllPowers(){
		if(powers!=null){
			foreach(IPower power in powers){
				Destroy(power as MonoBehaviour);
			}
		}

		// A new empty list replaces the old one, so powers added later go into a fresh list.
		powers = new List<IPower>();
		currentPower = null;
	}

	public void removePower<T>(MonoBehaviour power, bool removeOthers=false){
		if(removeOthers){
			// Removes the first power of type T, destroys it and calls itself again until none is
			// left; the break leaves the foreach after the list has changed.
			foreach(IPower currentPower in powers){
				if(currentPower is T){//Remove the other power
					powers.Remove(currentPower);
					Destroy(currentPower as MonoBehaviour);

					//Call recursive
					this.removePower<T>(power,removeOthers);

					break;
				}
			}
		}
		else{
			powers.Remove(power as IPower);
			Destroy(power);
		}
		didRemovePower = true;
	}

	public void addPower(IPower newPower){
		powers.Insert(0,newPower);
	}


	public bool isJumping(){
		return jumping;
	}

	public void setSpin(bool value){
		if(isSpinning != value){
			if(anim != null)
				anim.SetBool("isSpinning",value);
		}

		// Only a switch into spinning damps the velocity, dividing it by 3, and not while an
		// explosion force is acting.
		if(value && !isSpinning && !forceByExplosion){//If we gonna spin and the character still have speed, damp it,PS3
			rigidbody.velocity = rigidbody.velocity / 3;
		}

		isSpinning = value;
	}

	public bool getSpinning(){
		return isSpinning;
	}

	public void setSpeed(float value){
		float maxSpeed = 0.8F;
		// Linear map from 5 to 0.2 up to 100 to 0.8; for example 52.5 gives 0.5. Values outside
		// that range are not clamped.
		float normValue = value-5;
		float inter = (normValue * (maxSpeed - 0.2F))/ 95 ;
		inter+=0.2F;
		speed = inter;
	}

	public float getSpeed(){
		return speed;
	}

	public void setSpeedRotation(float value){
		speedRotation = value;
	}
	
	public float getSpeedRotation(){
		return speedRotation;
	}

	public void setRadiusCharacter(float value){
		radiusCharacter = value;
	}

	public float getRadiusCharacter(){
		return radiusCharacter;
	}

	public void setStrength(float value, bool isInitial=false){
		realStrength = value;
		if(isInitial)
			initStrength = value;

		float maxStrength = 13F;
		// Linear map from 5 to 5 up to 100 to 13.
		float normValue = value-5;
		float inter = (normValue * (maxStrength - 5F))/ 95 ;
		inter+=5F;
		strength = inter;
	}

	public float getStrength(){
		return realStrength;
	}

	public float getInitStrength(){
		return initStrength;
	}
	public float getInitResistance(){
		return initResistance;
	}

	public float getInitScale(){
		return initScale;
	}

	public void setInitScale(float scale){//Use this because the user change size between characters
		initScale = scale;
	}

	public void setResistance(float value, bool isInitial=false){
		realResistance = value;
		if(isInitial)
			initResistance = value;

		float maxResistance = 10F ;
		// Linear map from 5 to 1 up to 100 to 10.
		float normValue = value-5F;
		float inter = (normValue * (maxResistance - 1F))/ 95F ;
		inter++;
		resistance = inter;
	}

	public float getResistance(){
		return resistance;
	}

	public float getRealResistance(){
		return realResistance;
	}

	public bool getFalling(){
		return isFalling;
	}

	public bool getReceiveCollision(){
		return willReceiveCollision;
	}
	public void setReceiveCollision(bool value){
		willReceiveCollision = value;
	}

	public void setWillMove(bool value){
		willMove = value;
		if(anim!=null){
			if(willMove){
				anim.speed = 1F;
			}
			else{
				// Freezing also pauses the animator. FixedUpdate still runs ground checks and
				// powers while movement is off.
				anim.StopPlayback();
				anim.speed = 0F;
			}
		}
	}

	public virtual void OnFalling(){
		Debug.Log("fall character");
	}

	public virtual void OnCollisionEvt(Character other){
		// The first power that returns true consumes the event; the same rule is used in
		// OnPunchEvt.
		foreach(IPower power in powers){
			bool result = power.takeActionCollision(other);
			
			if(result){
				break;
			}
			else{
				if(didRemovePower){//Some power was removed, break foreach
					didRemovePower = false;
					break;
				}
			}
		}
	}

	public virtual void OnPunchEvt(Character other){
		foreach(IPower power in powers){
			bool result = power.takeActionPunch(other);
			
			if(result){
				break;
			}
			else{
				if(didRemovePower){//Some power was removed, break foreach
					didRemovePower = false;
					break;
				}
			}
		}
	}
	
	public bool isBot(){
		// Any character without a component named "User" counts as a bot.
		return gameObject.GetComponent("User") == null;
	}

	public virtual Transform getTarget(){
		// It is virtual so a derived class can supply the target that the powers aim at.
		return null;
	}

	public Animator getAnim(){
		return anim;
	}

	public Color getColorInit(){
		return initColor;
	}

	public void setForceByExplosion(bool value){
		forceByExplosion = value;
	}

	public void setReady(bool value){
		isReady = value;
		// Each call with true on a user creates a new indicator.
		if(value && !isBot()){//If character is ready, create indicator
			createIndicator();
		}
	}

	public bool getReady(){
		return isReady;
	}

	private bool isSmashing;
	public void setSmash(bool value){
		isSmashing = value;
	}

	public bool getSmashing(){
		return isSmashing;
	}

	private void createIndicator(){
		indicatorPrefab = (GameObject)Instantiate(Resources.Load("Game/Manotas/Indicator"));
		Indicator indicator;
		Vector3 pos = indicatorPrefab.transform.position;
		// Keeps the prefab's own height and copies only x and z from the character.
		pos.x = transform.position.x;
		pos.z = transform.position.z;
		indicatorPrefab.transform.position = pos;
		if(GameController.type == GameController.TYPE_MULTIPLAYER){//Multiplayer
			// The name from index 4 onward is parsed as a number n, and texture "0" + (n − 1) is
			// loaded; for example 3 gives "02".
			int iterGame = EthUtils.Eth.toInt(gameObject.name.Substring(4));

			indicatorPrefab.renderer.material.mainTexture =(Texture2D)Resources.Load("Screens/Multiplayer/Hud/0"+(iterGame-1));
		}
		indicator = (Indicator) indicatorPrefab.GetComponent("Indicator");
		indicator.setTarget(this);
	}

	public void OnDestroy(){
		// The indicator is a separate object, so it is destroyed here along with the character.
		if(indicatorPrefab!=null){
			Destroy(indicatorPrefab);
		}
	}
}
