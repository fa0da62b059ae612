/*
 * Lets a bot teleport to a new spawn point. Every TIME_LAUNCH seconds it rerolls, against
 * probTeleport, whether teleporting is allowed. A teleport happens when it is allowed, the user is
 * not spinning, and the target is between 1 and 2 units away and within 20 degrees. The attacking
 * hook additionally requires the angle measured the other way round to be under 20. For non-bots
 * every hook returns false.
 */
using UnityEngine;
using com.ethereal.util.EthUtils;
using com.ethereal.audio.ethAudio;

public class Teleport : MonoBehaviour, IPower {
	
	public int probTeleport;
	private Character bot;
	private float timeToSeeIfActivate;

	#region IPower implementation

	private Bot botScript;
	private bool isBot;
	private bool isActivatedPower;
	/// <summary>
	/// Interval between rerolls, in seconds.
	/// </summary>
	private float TIME_LAUNCH = 3.0f;

	public void setBotReference (Character character){ 
		bot = character; 

		isBot = character.isBot();
		if( isBot )
		{
			botScript = (Bot) gameObject.GetComponent("Bot");	
		}
		// Starting the timer at TIME_LAUNCH makes this first allowPower call roll at once.
		timeToSeeIfActivate = TIME_LAUNCH;
		allowPower();
	}

	/***
	 * Evita que constamemtne se este tiendo el poder.
	 * 
	 * Una vez allowPower, el poder se activra cuando se pueda hacer
	 ***/
	private void allowPower()
	{
		if( timeToSeeIfActivate < TIME_LAUNCH )
		{
			timeToSeeIfActivate += Time.deltaTime;
			
		}else{
			// The roll's result stays in force until the next roll, so while it holds, a teleport
			// can happen on any call where the distance and angle checks pass.
			isActivatedPower = Eth.isMeetingProbability( this.probTeleport, false );
			timeToSeeIfActivate = 0.0f;
		}
	}

	public bool takeActionSpinning (){ 

		if( isBot )
		{
			allowPower();
			// No teleport is attempted while the user is spinning.
			if( isActivatedPower && !botScript.getUser().getSpinning() )
			{
				Vector3 targetPos =  botScript.getTarget().position;
				float dist = Util.getDistanceBetweenCharacters( targetPos, transform.position );
				
				if( dist > 1.0f && dist < 2.0f )
				{
					float angleChar = Util.getAngleBetweenCharacters( botScript.getTarget(), transform);
					
					if( angleChar < 20 )
						
					{
						teleport();
						return true;
					}
				}
			}
		}
		
		return false; 
	}

	private void teleport()
	{
		GameObject teletransporteEfect;
		
		teletransporteEfect = (GameObject) GameObject.Instantiate(Resources.Load("Game/Powers/Teletransportarse") );
		// The first effect is placed at the old position. The second effect, created after
		// spawnCharacter, appears where the character was respawned.
		teletransporteEfect.transform.position = transform.position;

		EthAudio.getInstance(null).playEffect("Audio/fx/teleport");
		
		bot.spawnCharacter(false);
		
		
		teletransporteEfect = (GameObject) GameObject.Instantiate(Resources.Load("Game/Powers/Teletransportarse") );
		teletransporteEfect.transform.position = transform.position;
	}

	public bool takeActionAttacking(){ 


		if( isBot )
		{
			allowPower();
			if( isActivatedPower && !botScript.getUser().getSpinning() )
			{
				Vector3 targetPos =  botScript.getTarget().position;
				float dist = Util.getDistanceBetweenCharacters( targetPos, transform.position );
				
				if( dist > 1.0f && dist < 2.0f )
				{
					float angleChar = Util.getAngleBetweenCharacters( botScript.getTarget(), transform);

					if( angleChar < 20 )
					{
						// This second check swaps the argument order, so both the target-relative
						// angle and the bot-relative angle must be under 20 degrees.
						angleChar = Util.getAngleBetweenCharacters( transform, botScript.getTarget() );
						if( angleChar < 20 )

						{
							teleport();
							return true;
						}
					}
				}
			}
		}
		
		return false; 
	}
	
	public bool takeActionCollision (Character other){    return false;  }
	
	public bool takeActionPunch (Character other){    return false;  }
	
	public bool takeActionFalling (){    return false;  }
	
	#endregion
}
