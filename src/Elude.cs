/*
 * A bot dodge. While spinning and not yet in control, it takes control with probability probElude
 * when the Util angle from the target to this bot is under 20, the bot is within 4.5 of the target
 * and the user is not spinning. It then keeps control until the angle between its forward and the
 * target's forward is between 70 and 120. At that point it sets the Bot state to WILL_STOP_FIXED
 * with stop limit 2 and stops spinning.
 */
using UnityEngine;
using EthUtils = com.ethereal.util.EthUtils;


public class Elude : MonoBehaviour, IPower {

	public int probElude;

	private Character bot;

	private Bot botScript;
	
	private bool tookControl;

	public void setBotReference(Character character){
		bot = character;
		
		tookControl = false;
		
		botScript = (Bot) gameObject.GetComponent("Bot");
	}

	public bool takeActionSpinning(){

		if(tookControl){
			float angle = Vector3.Angle(transform.forward,bot.getTarget().forward);
			if(angle > 70 && angle < 120){
				botScript.setState(Bot.WILL_STOP_FIXED);
				botScript.setStopLimit(2);
				bot.setSpin(false);
				tookControl = false;
			}
			else{
				return true;
			}
		}
		else{
			Vector3 botTarget = bot.getTarget().position;

			float angleBetweenBotAndFowardTarget = Util.getAngleBetweenCharacters(bot.getTarget(), transform);
			if(angleBetweenBotAndFowardTarget < 20f
			   && !botScript.getUser().getSpinning()
			   && Vector3.Distance(transform.position, botTarget) < 4.5F
			   && EthUtils.Eth.isMeetingProbability(probElude, false)){//Smash is attacking user 
				tookControl = true;
				return true;
			}
		}

		return false;
	}

	public bool takeActionAttacking(){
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
