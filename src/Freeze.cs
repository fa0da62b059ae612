/*
 * Freezes a character when the owner's punch lands and a roll against probFreeze succeeds. The
 * frozen character cannot move and is tinted until the freeze time ends. The spinning and
 * attacking hooks advance the timer and then release the character. Once `amount` freezes have
 * been used and no character is held, the power removes itself from its owner.
 */
using UnityEngine;
using com.ethereal.util.EthUtils;
using com.ethereal.audio.ethAudio;

public class Freeze : MonoBehaviour, IPower {

	public int probFreeze = 100;
	public float timeFrozen = 5.0f;

	private Character bot;
	private float currentTime;
	private Character other;

	/// <summary>
	/// This tint is applied while a character is frozen. unFreeze restores the frozen character's
	/// own initial color.
	/// </summary>
	private Color colorTint = new Color( 0.0f, 0.58f, 1.0f, 1.0f );

	private int count;
	public int amount = 1;

	bool hasControl;


	#region IPower implementation
	
	public void setBotReference (Character character){ 
		bot = character; 
		currentTime = 0.0f;
		count = 0;
		hasControl = false;
	}

	/// <summary>
	/// Runs once per hook call while a character is held. For example, with timeFrozen at 3 and 60
	/// fps, the release comes on the call after about 180 frame times have been added.
	/// </summary>
	public void checkIfUnfreeze()
	{
		if( currentTime < timeFrozen )
		{
			currentTime += Time.deltaTime;
		}else{
			unFreeze();
		}
	}

	/// <summary>
	/// Clearing hasControl stops the hooks from timing the freeze again. The `other` field keeps
	/// its reference but is no longer used.
	/// </summary>
	private void unFreeze()
	{
		hasControl = false;
		other.setWillMove( true );

		Eth.TintGameObject( other.gameObject, other.getColorInit() );
		
		return;
	}
	
	public bool takeActionSpinning (){ 
		if( hasControl )
		{
			checkIfUnfreeze();
		}else{
			if( count >= amount )
				bot.removePower<Freeze>(this, false);
		}
		return false; 
	}
	
	public bool takeActionAttacking (){ 
		if( hasControl )
		{
			checkIfUnfreeze();
		}else{
			if( count >= amount )
				bot.removePower<Freeze>(this, false);
		}
		return false; 
	}
	
	public bool takeActionCollision (Character other){ return false; }
	
	/// <summary>
	/// The roll is made only when no character is currently held, so one Freeze holds at most one
	/// character at a time. The punch is reported as handled only when the roll succeeds.
	/// </summary>
	public bool takeActionPunch (Character other)
	{ 
		if( !hasControl )
		{
			if( Eth.isMeetingProbability( this.probFreeze, false ) )
			{
				other.setWillMove( false );
				hasControl = true;
				currentTime = 0.0f;
				this.other = other;

				count++;

				if( other.isBot() )
				{
					// The freeze time is set per victim: bots stay frozen 5 seconds and non-bots 3
					// seconds. This overrides the inspector value of timeFrozen.
					timeFrozen = 5.0f;
				}else{
					timeFrozen = 3.0f;
				}

				Eth.TintGameObject( other.gameObject, colorTint );

				EthAudio.getInstance(null).playEffect("Audio/fx/freeze");

				return true;
			}
		}
		return false;
	}
	
	public bool takeActionFalling (){ return false; }

	/// <summary>
	/// Releasing the character on destroy means a removed Freeze does not leave its victim immobile
	/// and tinted.
	/// </summary>
	void OnDestroy()
	{
		if( hasControl )
		{
			unFreeze();
		}
	}

	#endregion
}
