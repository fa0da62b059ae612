using UnityEngine;
using EthUtils = com.ethereal.util.EthUtils;

public class AttackJump : MonoBehaviour, IPower {

	private float TIME_LAUNCH = 3f; 
	//Time to awake and check if activate the power

	public int probJump;
	public float timeToReact; //Time waits to, after the jump, react by spining. Use this to doesn't touch the user after the power 

	private Character bot;

	private float timeToSeeIfActivate;
	private bool isActivatedPower;
	private bool didJump;
	private bool leftFloor;
	private bool isReacting;
	private float lastStrength;
	private float lastTimeJumped;


	public void setBotReference(Character character){
		bot = character;
		didJump = false;
		timeToSeeIfActivate = TIME_LAUNCH;
		allowPower();
	}

	public bool takeActionSpinning(){
		return false;
	}

	/// <summary>
	/// Starts at TIME_LAUNCH, so the first call rolls at once. After that probJump is rolled every
	/// TIME_LAUNCH seconds, and the result holds in between.
	/// </summary>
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

	public bool takeActionAttacking(){
		if(didJump){
			return checkIfReact();
		}
		else{
			return checkIfJump();
		}
	}

	/// <summary>
	/// Keeps control while airborne. On landing it freezes and restores strength once, then spins
	/// and releases control timeToReact seconds after landing.
	/// </summary>
	private bool checkIfReact(){
		if(bot.isJumping()){
			leftFloor = true;
			return true;
		}
		else{
			if(leftFloor){
				if(isReacting){
					lastTimeJumped += Time.deltaTime;
					if(lastTimeJumped >= timeToReact){
						Animator anim = bot.getAnim();
						anim.Play("spin");
						didJump = false;
						bot.setWillMove(true);
						return false;
					}
				}
				else{
					rigidbody.velocity = Vector3.zero;
					Animator anim = bot.getAnim();
					
					anim.Play("postPower");
					bot.setWillMove(false);

					bot.setStrength(lastStrength,false);
					bot.setReceiveCollision(true);

					isReacting = true;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Only jumps when the target is 3 to 4 units away and under 20 degrees.
	/// </summary>
	private bool checkIfJump(){
		allowPower();
		
		if(isActivatedPower){
			Vector3 botTarget = bot.getTarget().position;
			float distance = Vector3.Distance(transform.position, botTarget);
			if(distance > 3F &&distance < 4F){//The distance between players is equal of the explosion radius and also the power hit it
				float angle = Util.getAngleBetweenCharacters(transform, bot.getTarget());
				if(angle < 20f){//If angle is little bit it means that both are in the same path
					didJump = true;
					leftFloor = false;
					isReacting = false;
					lastTimeJumped = 0f;

					// The saved raw value is restored on landing. Doubling a raw 50 to 100 raises
					// the pushing strength from about 8.79 to 13.
					lastStrength = bot.getStrength();
					bot.setStrength(lastStrength * 2,false);
					// While this is off, characters hitting this one skip their push on it.
					bot.setReceiveCollision(false);

					rigidbody.velocity = rigidbody.velocity /8f;
					rigidbody.AddForce(Vector3.up * 22000);

					Animator anim = bot.getAnim();
					anim.Play("power");
					return true;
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
