/*
 * Charges the character's strength while it spins. takeActionSpinning counts up timeActivation
 * seconds; after that it holds control for as long as it is spinning. During the first timeToAlert
 * seconds it saves the rotation speed and strength and spins at 900 as a warning. After that, a
 * bot aiming at the user gets 1.5 times the saved strength and stops spinning. On the attacking
 * path it keeps control until the Bot reports it should stop; resetValues then restores the saved
 * values and the timers start again.
 */
using UnityEngine;

public class ChargePower : MonoBehaviour, IPower {

	//Increase strength for a time
	private float currentTime;

	private Character character;

	public float timeActivation;
	private float timeAlerting;
	public float timeToAlert;
	private bool alerted;

	private float lastStrength;
	private float lastSpeedRotation;

	private bool hasControl;

	private bool isBot;

	public void setBotReference(Character character){
		this.character = character;

		currentTime = 0;
		timeAlerting = 0;
		alerted = false;
		hasControl = false;

		isBot = character.isBot();
		if(isBot){
			bot = (Bot) gameObject.GetComponent("Bot");
		}
	}
	

	private void alertPower(){//Trembling
		lastSpeedRotation = character.getSpeedRotation();
		lastStrength = character.getStrength();

		character.setSpeedRotation(900);
		if(isBot){
			bot.setStopLimit(1F);
		}

		alerted = true;
		hasControl = true;
	}
	private void resetValues(){
		currentTime = 0;
		timeAlerting = 0;
		alerted = false;
		
		character.setSpeedRotation(lastSpeedRotation);
		character.setStrength(lastStrength);
		
		hasControl = false;
	}

	private bool checkIfAlert(){
		if(timeAlerting < timeToAlert){
			if(!alerted){//Emit light, appear particules
				alertPower();
			}
			timeAlerting += Time.deltaTime;
		}
		else{
			if(isBot && bot.isAimingUser()){
				// This uses the saved strength, so repeated steps while aiming do not compound the
				// boost.
				character.setStrength(lastStrength * 1.5F);
				character.setSpin(false);
			}
		}

		return true;
	}

	public bool takeActionSpinning(){
		//Check if activate the power
		if(currentTime < timeActivation){
			currentTime += Time.deltaTime;
		}
		else{//Can aler
			return checkIfAlert();
		}
		return false;
	}


	private Bot bot;

	public bool takeActionAttacking(){
		if(hasControl && isBot){
			if(bot.shouldStop()){
				resetValues();
			}
			else{
				return true;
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
