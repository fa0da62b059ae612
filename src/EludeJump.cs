using UnityEngine;
using EthUtils = com.ethereal.util.EthUtils;


public class EludeJump : MonoBehaviour, IPower {

	private float TIME_LAUNCH = 3f; 
	//Time to awake and check if activate the power

	public int probJump;
	public float timeToReact; //Time waits to, after the jump, react by spining. Use this to doesn't touch the user after the power 

	private Character bot;

	private Bot botScript;

	private bool leftFloor;

	private float timeToSeeIfActivate;
	private bool isActivatedPower;

	private bool isReacting;

	private bool isBot;

	public void setBotReference(Character character){
		bot = character;
		// Starts true so no landing reaction fires before the first jump.
		isReacting = true;
		isBot = character.isBot();
		if(isBot){
			botScript = (Bot) gameObject.GetComponent("Bot");
		}

		// Same timing as AttackJump: the first roll happens at once, then every TIME_LAUNCH
		// seconds.
		timeToSeeIfActivate = TIME_LAUNCH;
		allowPower();
	}

	private void allowPower(){
		if(timeToSeeIfActivate < TIME_LAUNCH){
			timeToSeeIfActivate += Time.deltaTime;
		}
		else{
			isActivatedPower = EthUtils.Eth.isMeetingProbability(probJump, false);
			//Reset
			timeToSeeIfActivate = 0;
		}
	}

	public void checkIfReact(){
		// Reacts once, on the first grounded step after a jump.
		if(leftFloor && !isReacting){//Know why he is reacting
			isReacting = true;
			
			Animator anim = bot.getAnim();
			anim.Play("spin");
			
			rigidbody.velocity = Vector3.zero;
		}
	}

	public bool takeActionSpinning(){
		// Keeps control while airborne so no other power acts mid-jump.
		if(bot.isJumping()){
			leftFloor = true;
			return true;
		}
		else{
			checkIfReact();//Check if is time to react
			
			//In ps3, is being misseble collide with user after jump
			//To doesn't push user , just ignore it collision			-	
			Physics.IgnoreCollision(gameObject.collider, botScript.getTarget().GetComponentInChildren<Collider>() ,false);
			
			if(isBot){
				allowPower();


				if(isActivatedPower && !botScript.getUser().getSpinning()){
					Vector3 botTarget = bot.getTarget().position;
					float distance = Util.getDistanceBetweenCharacters(botTarget, transform.position);
					// Closer range than AttackJump: 1 to 2 units, with the target facing this bot.
					if(distance >1F && distance < 2F){//The distance between players is less than the explosion radius and also the power hit it
						float angle = Util.getAngleBetweenCharacters(bot.getTarget(),transform);
						if(angle < 20f){//If angle is little bit it means that both are in the same path
							jump();
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	private void jump(){
		isReacting = false;
		leftFloor = false;
		
		// Lets the bot pass over the target. Collision is turned back on at every grounded step.
		Physics.IgnoreCollision(gameObject.collider, botScript.getTarget().GetComponentInChildren<Collider>());
		
		// Keeps an eighth of the ground speed. The upward force uses the default ForceMode.Force.
		rigidbody.velocity = rigidbody.velocity /8f;
		rigidbody.AddForce(Vector3.up * 22000);
		Animator anim = bot.getAnim();
		anim.Play("power");
	}

	public bool takeActionAttacking(){
		if(bot.isJumping()){
			leftFloor = true;
			return true;
		}
		else{
			checkIfReact();//Check if is time to react
			
			//In ps3, is being misseble collide with user after jump
			//To doesn't push user , just ignore it collision			-	
			Physics.IgnoreCollision(gameObject.collider, botScript.getTarget().GetComponentInChildren<Collider>() ,false);
			
			if(isBot){
				allowPower();


				if(isActivatedPower && !botScript.getUser().getSpinning()){
					Vector3 botTarget = bot.getTarget().position;
					float distance = Util.getDistanceBetweenCharacters(botTarget, transform.position);
					if(distance >1F && distance < 2F){//The distance between players is less than the explosion radius and also the power hit it
						float angle = Util.getAngleBetweenCharacters(bot.getTarget(),transform);
						if(angle < 20f){//If angle is little bit it means that both are in the same path
							// The attacking check also needs this bot facing the target.
							angle = Util.getAngleBetweenCharacters(transform,bot.getTarget());
							if(angle < 20f){
								jump();
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}

	public bool takeActionCollision(Character other){
		return false;
	}
	public bool takeActionPunch(Character other){
		return false;
	}
	public bool takeActionFalling(){
		return false;
	}
}
