/*
 * Drops a Mine prefab under the character every timeActivation seconds and arms each mine after
 * timeToActivateMine seconds. Once `amount` mines are placed, the power removes itself on the next
 * hook call. With the defaults, that is three mines roughly two seconds apart. Every hook returns
 * false.
 */
using UnityEngine;
using com.ethereal.audio.ethAudio;

public class MineBearer : MonoBehaviour, IPower {
	
	public float timeActivation = 2.0f;
	public float timeToActivateMine = 2.0f;
	public int amount = 3;
	
	private Character bot;
	private float timeToActivate;
	private int currentMines;

	#region IPower implementation
	
	public void setBotReference (Character character){ 
		bot = character; 
		timeToActivate = 0.0f;
		currentMines = 0;
	}
	
	private void activatePower()
	{
		GameObject mine;
		Vector3 posUnderScaled = gameObject.transform.position;

		mine = (GameObject) GameObject.Instantiate(Resources.Load("Mine") );
		// The mine keeps the prefab's own height and takes only x and z from the character.
		mine.transform.position = new Vector3( posUnderScaled.x, mine.transform.position.y, posUnderScaled.z );

		Mine mineScript = mine.GetComponent<Mine>();

		// An owner is set only when a bot drops the mine. Mines dropped by the user leave it
		// unset.
		if( bot.isBot() )
		{
			mineScript.setOwner( gameObject );
		}

		mineScript.setTimeToActivate( timeToActivateMine );

		EthAudio.getInstance(null).playEffect("Audio/fx/dropMine");

		// The timer is reset here so the next mine waits a full interval.
		timeToActivate = 0.0f;
		currentMines ++;
	}

	private bool checkPower()
	{
		if( currentMines < amount )
		{
			if( timeToActivate < timeActivation )
			{
				timeToActivate += Time.deltaTime;
			}else{
				activatePower();
			}
		}else{
			bot.removePower<MineBearer>(this, false);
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
