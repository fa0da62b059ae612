using UnityEngine;
using EthUtils = com.ethereal.util.EthUtils;
using EthAudio = com.ethereal.audio.ethAudio.EthAudio;


public class Blast : MonoBehaviour, IPower {

	//Attack - Drops a bomb under it
	public int minAnger;


	private Character bot;

	private float currentTime;
	public float timeActivation=1f;
	private float timeAlerting;
	public float timeToAlert=2f;
	private bool alerted;
	private int countExploded;

	public float radius=3f;

	public float timeToReact;//Time waits to, after the explosion, react by spining. Use this to doesn't touch the user after the power 
	private float lastTimeExploded;
	private bool isExploding;

	private int currentAnger;

	private Color colorTint = new Color(0.7f,0f,0f,1f);

	public void setBotReference(Character character){
		bot = character;

		currentTime = 0;
		timeAlerting = 0;
		alerted = false;
		countExploded = 0;
		lastTimeExploded = 0f;
		isExploding = false;

		currentAnger = 0;
	}


	/// <summary>
	/// Flow: wait timeActivation seconds, or, with timeActivation at zero or less, wait until
	/// currentAnger reaches minAnger. Then alert for timeToAlert seconds, explode once, hold
	/// control for timeToReact seconds, and remove this power.
	/// </summary>
	private bool decideIfAttack(){

		if(countExploded>0 && lastTimeExploded >= timeToReact){
			// Returns false after removing itself so Character's polling loop sees didRemovePower
			// and stops iterating the changed list.
			bot.removePower<Blast>(this);
			return false;
		}
		else{
			if(isExploding){//Wait some time before react by spin
				if(lastTimeExploded < timeToReact){
					lastTimeExploded += Time.deltaTime;
					return true;
				}
				else{//After time to stop user cant do anything
					return false;
				}
			}
			else{
				//Check if activate the power
				if(timeActivation >0){//Use time to spin
					if(currentTime < timeActivation){
						currentTime += Time.deltaTime;
					}
					else{
						return checkIfAlert();
					}
				}
				else{//Use anger
					if(currentAnger >= minAnger){//Verify if he is mad enough to explode
						return checkIfAlert();
					}
				}
			}
		}
		return false;
	}


	private bool checkIfAlert(){
		if(timeAlerting < timeToAlert){
			if(!alerted){//Emit light, appear particules
				alertPower();
			}
			timeAlerting += Time.deltaTime;
		}
		else{
			//Explode
			explode();
		}
		// Never takes control while alerting. The power is polled again each step instead.
		return false;
	}

	private void explode(){
		countExploded++;
		isExploding = true;

		//create explosion
		Vector3 center = transform.position;
		
		Collider[] hitColliders = Physics.OverlapSphere(center,radius);
		
		Character character;
		foreach(Collider hitCollider in hitColliders){
			if(hitCollider && hitCollider.rigidbody && hitCollider!= gameObject.collider){
				// Velocity is cleared first so the knockback isn't added to the current motion.
				hitCollider.rigidbody.velocity = Vector3.zero;

				character = hitCollider.gameObject.GetComponent<Character>();
				// Keeps the victim's own forward thrust from overriding the knockback.
				character.setForceByExplosion(true);
				character.nameLastHit = bot.name;

				hitCollider.rigidbody.AddExplosionForce(40000,center,radius,1);
			}
		}

		GameObject explosion = (GameObject) Instantiate(Resources.Load("Game/Powers/Explosion"));
		explosion.transform.position = center;

		Animator anim = bot.getAnim();
		if(gameObject!=null){
			if(gameObject.name.StartsWith("Bot16")){
				anim.Play("spin");
			}
			else{
				EthUtils.Eth.TintGameObject(gameObject, bot.getColorInit());
			}
		}

		EthAudio.getInstance().playEffect("Audio/fx/blast");
	}

	private void alertPower(){
		Animator anim = bot.getAnim();
		
		if(gameObject!=null){
			if(gameObject.name.StartsWith("Bot16")){
				anim.Play("prePower");
			}
			else{
				EthUtils.Eth.TintGameObject(gameObject, colorTint);
			}
		}

		alerted = true;
	}


	public bool takeActionSpinning(){
		return decideIfAttack();
	}
	
	public bool takeActionAttacking(){
		return decideIfAttack();
	}

	
	public bool takeActionCollision(Character other){
		// Anger only counts when minAnger is above zero.
		if(minAnger > 0){//Has anger, so increment it when he is hitted
			currentAnger++;
		}

		return false;
	}
	public bool takeActionPunch(Character other){
		if(minAnger > 0){//Has anger, so increment it when he is hitted
			currentAnger++;
		}
		
		
		return false;
	}
	public bool takeActionFalling(){
		return false;
	}
}
