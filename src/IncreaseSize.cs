/*
 * Grows the character by 1.5 on each axis, raises its strength to 1.5 times and doubles its
 * resistance. This happens after a timeActivation wait and lasts timeDuration seconds, after which
 * the character shrinks back. After amountActivations completed cycles the power removes itself.
 * Every hook returns false.
 */
using UnityEngine;
using com.ethereal.util.EthUtils;
using com.ethereal.audio.ethAudio;

public class IncreaseSize : MonoBehaviour, IPower {

	public float timeActivation = 0.2f;
	public float timeDuration = 5.0f;
	public int amountActivations = 1;

	private Character bot;
	private float timeToActivate;
	private float timeInPower;
	private int count;

	bool hasControl;


	#region IPower implementation

	public void setBotReference (Character character){ 
		bot = character; 
		timeToActivate = 0.0f;
		timeInPower = 0.0f;
		hasControl = false;
		count = 0;
	}
	
	private void activatePower()
	{
		hasControl = true;
		// Growth is refused once the x scale reaches twice GameController.initScale, and the power
		// removes itself instead. For example, with initScale 1, a character at 1.5 still passes
		// and grows to 2.25, while one at 2.25 is refused.
		if( gameObject.transform.localScale.x < GameController.initScale*2 )
		{
			EthAudio.getInstance(null).playEffect("Audio/fx/size");
			
			bot.setStrength( bot.getStrength()*1.5f, false );
			bot.setResistance( bot.getRealResistance()*2, false );
			
			float newScale = gameObject.transform.localScale.x*1.5f;
			
			gameObject.transform.localScale = new Vector3(newScale,newScale,newScale);
		}else{
			bot.removePower<IncreaseSize>(this, false);
		}
	}
	
	
	/// <summary>
	/// Divides by the same factors activatePower used. For example, strength 70 becomes 105 and
	/// then returns to 70, as long as nothing else changed it meanwhile.
	/// </summary>
	private void deactivatePower()
	{
		// count rises only when a cycle ends, so a cycle counts toward amountActivations once it
		// has shrunk back.
		count++;
		hasControl = false;
		timeToActivate = 0.0f;
		timeInPower = 0.0f;

		EthAudio.getInstance(null).playEffect("Audio/fx/sizeDown");
		
		bot.setStrength( bot.getStrength()/1.5f, false );
		bot.setResistance( bot.getRealResistance()/2, false );
		
		float newScale = gameObject.transform.localScale.x/1.5f;
		
		gameObject.transform.localScale = new Vector3(newScale,newScale,newScale);
	}
	
	
	private bool checkPower()
	{
		if( hasControl )
		{
			if( timeInPower < timeDuration )
			{
				timeInPower += Time.deltaTime;
			}else{
				deactivatePower();
			}
		}else{
			if( count < amountActivations )
			{
				if( timeToActivate < timeActivation )
				{
					timeToActivate += Time.deltaTime;
				}else{
					activatePower();
				}
			}else{
				bot.removePower<IncreaseSize>(this, false);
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
