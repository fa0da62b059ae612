/*
 * Cycles the character between a waiting phase and a ghost phase. The waiting phase lasts
 * timeActivation seconds. The ghost phase lasts timeDuration seconds, during which the character
 * is half transparent, ignores gravity and has a trigger collider. Ending the ghost phase restores
 * the character and restarts the wait, so the cycle repeats while the power is attached.
 * checkPower drives both phases, and its result tells the caller whether the power took this
 * frame's action.
 */
using UnityEngine;
using com.ethereal.util.EthUtils;

public class Ghost : MonoBehaviour, IPower {

	public float timeActivation;
	public float timeDuration;
	private Character bot;
	private float timeToActivate;
	private float timeInPower;
	private bool hasControl;


	#region IPower implementation

	private Bot botScript;
	private bool isBot;

	public void setBotReference (Character character){ 

		bot = character; 
		timeToActivate = 0.0f;
		timeInPower = 0.0f;
		hasControl = false;
		isBot = character.isBot();
		if( isBot )
		{
			botScript = (Bot) gameObject.GetComponent("Bot");
		}
	}
	

	private void activatePower()
	{
		hasControl = true;

		Animator anim = bot.getAnim();
		anim.Play("prePower");
		
		// With gravity off and a trigger collider, the character passes through others without
		// falling. deactivatePower reverses both settings and the transparency.
		gameObject.rigidbody.useGravity = false;
		gameObject.collider.isTrigger = true;
		Eth.SetAlphaGameObject( gameObject, 0.5f );
	}
	
	
	private void deactivatePower()
	{
		hasControl = false;
		timeToActivate = 0.0f;
		timeInPower = 0.0f;

		Animator anim = bot.getAnim();
		anim.Play("spin");

		gameObject.collider.isTrigger = false;
		gameObject.rigidbody.useGravity = true;
		Eth.SetAlphaGameObject( gameObject, 1.0f );
	}
	

	/// <summary>
	/// While active, this returns true unless the character is spinning. The call that ends the
	/// ghost phase returns false, and so does each waiting call except the one that activates the
	/// power.
	/// </summary>
	private bool checkPower()
	{
		if( hasControl )
		{
			if( timeInPower < timeDuration )
			{
				timeInPower += Time.deltaTime;
				if( bot.getSpinning() )
				{
					return false;
				}else{
					return true;
				}
			}else{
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

	public bool takeActionSpinning ()
	{
		return checkPower();
	}
	
	/// <summary>
	/// While active, this returns true whatever checkPower reports. For a bot, it also asks the bot
	/// to start spinning when the bot script says the bot should stop.
	/// </summary>
	public bool takeActionAttacking()
	{ 
		if( hasControl )
		{
			checkPower();
			if( isBot && botScript.shouldStop() )
			{
				botScript.startSpin(false);
			}
			return true;
		}else{
			return checkPower(); 
		}
	}
	
	public bool takeActionCollision (Character other){    return false;  }
	
	public bool takeActionPunch (Character other){    return false;  }
	
	public bool takeActionFalling (){    return false;  }
	
	#endregion
}
