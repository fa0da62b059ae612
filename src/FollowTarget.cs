/*
 * Turns a bot toward its target while the bot is about to attack and is not aiming at the user.
 * The turn happens only when the target lies within 45 degrees on either side. Every hook returns
 * false.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour, IPower {

	private Character bot;
	private Bot botScript;

	#region IPower implementation

	public void setBotReference (Character character){ 
		bot = character; 

		botScript = (Bot) gameObject.GetComponent("Bot");
	}

	public bool takeActionSpinning (){ return false; }

	public bool takeActionAttacking (){

		// The rotation speed is 100 degrees per second. The turn runs against the sign of the
		// angle, so a target at +30 degrees turns the bot by a negative Y rotation until the angle
		// shrinks.
		if( botScript.getState() == Bot.WILL_ATTACK && !botScript.isAimingUser() )
		{
			float angle = Util.SignedAngle(transform, bot.getTarget() );
			
			if( angle > 0.0f && angle < 45.0f )
			{
				transform.Rotate( - Vector3.up * Time.deltaTime * 100);
			}
			else if( angle < 0.0f && angle > - 45.0f )
			{
				transform.Rotate( Vector3.up * Time.deltaTime * 100);
			}

		}
		return false;
	}

	public bool takeActionCollision (Character other){ return false; }

	public bool takeActionPunch (Character other){ return false; }

	public bool takeActionFalling (){ return false; }

	#endregion
}
