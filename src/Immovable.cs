/*
 * Alternates two phases. The character first waits timeActivation seconds. It then spends
 * timeDuration seconds unable to move, ignoring collisions and carrying a mass of 100000 so
 * physics barely pushes it. Both hooks report true on the activation call and on every call of the
 * active phase, and false otherwise.
 */
using UnityEngine;
using com.ethereal.util.EthUtils;

public class Immovable : MonoBehaviour, IPower {

	public float timeActivation;
	public float timeDuration;
	private Character bot;
	private float timeToActivate;
	private float timeInPower;

	private float lastMass;
	bool hasControl;


	#region IPower implementation
	
	public void setBotReference (Character character){ 
		bot = character; 
		timeToActivate = 0.0f;
		timeInPower = 0.0f;
		hasControl = false;
	}
	
	private void activatePower()
	{
		// The original mass is saved so that deactivatePower can restore it. hasControl guarantees
		// the restore only follows an activation.
		lastMass = gameObject.rigidbody.mass;
		gameObject.rigidbody.mass = 100000.0f;

		hasControl = true;
		bot.setWillMove( false );
		bot.setReceiveCollision( false );

		Animator anim = bot.getAnim();
		anim.Play("prePower");

	}
	
	
	private void deactivatePower()
	{
		hasControl = false;
		timeToActivate = 0.0f;
		timeInPower = 0.0f;
		bot.setWillMove( true );
		bot.setReceiveCollision( true );

		gameObject.rigidbody.mass = lastMass;

		Animator anim = bot.getAnim();
		anim.Play("spin");
	}
	
	
	private bool checkPower()
	{
		if( hasControl )
		{
			if( timeInPower < timeDuration )
			{
				timeInPower += Time.deltaTime;
				return true;
			}else{
				// The expiring call returns false and restarts the wait from zero.
				deactivatePower();
			}
		}else{
			if( timeToActivate < timeActivation )
			{
				timeToActivate += Time.deltaTime;
			}else{
				activatePower();
				return true;
			}
		}
		return false;
	}
	
	public bool takeActionSpinning (){ 
		return checkPower();
	}
	
	public bool takeActionAttacking(){ 
		return checkPower();
	}
	
	public bool takeActionCollision (Character other){ return false; }
	
	public bool takeActionPunch (Character other){ return false; }
	
	public bool takeActionFalling (){ return false; }
	
	#endregion
}
