/*
 * Sets up the player's movement and combat stats in Start. On each OnGUI call outside multiplayer,
 * it draws spin and smash buttons in a 670 by 480 virtual screen scaled to the real screen, and
 * turns presses into setSpin and setSmash. The animator's isStand flag is true only when no shown
 * button is held. In the Windows editor, the left and right mouse buttons act as the spin and
 * smash buttons.
 */
using UnityEngine;
using com.ethereal.util.EthUtils;

public class User : Character {

	private Rect rectSmash;
	private Rect rectSpin;
	private Texture2D smashTexture;
	private Texture2D spinTexture;

	private static Matrix4x4 guiMatrix;
	private static float ratio;
	
	void Start(){

		setSpeedRotation( 300 );
		setSpeed( 30 );

		setStrength( 70, true );
		setResistance( 20, true );
		setRadiusCharacter( 0.52f );
		
		nameLastHit = null;


		guiMatrix = Matrix4x4.identity;
		// The ratio compensates for aspect. For example, 1920×1080 gives 2.866/2.25, about 1.27,
		// so a button is 103 virtual units wide and about 131 tall, which is about 295 pixels each
		// way, keeping it square on screen.
		ratio = Screen.width / 670f / ( Screen.height / 480f );
		
		guiMatrix.SetTRS(new Vector3(1, 1, 1), Quaternion.identity, new Vector3(Screen.width / 670f, Screen.height / 480f, 1));
		rectSpin = new Rect( 10, 300, 103, 103*ratio);
		rectSmash =  new Rect( 557, 300, 103, 103*ratio);
		smashTexture = Resources.Load("Game/Smash") as Texture2D;
		spinTexture = Resources.Load("Game/Spin") as Texture2D;
		
		// The base setup runs after the stats and GUI values are set.
		base.Start();
	}
	
	public void OnGUI(){

		GUI.matrix = guiMatrix;
		
		if( GameController.type != GameController.TYPE_MULTIPLAYER )
		{

			bool isStand = true;

			// A hidden button always clears its action, so a press cannot remain active once the
			// button is hidden.
			if( GameController.showLeftButton )
			{
				GUI.DrawTexture(rectSpin, spinTexture);
				if (  checkClick( true ) )
				{
					setSpin( true );
					isStand = false;
				}else{
					setSpin( false );
				}
			}else{
				setSpin( false );
			}

			if( GameController.showRightButton )
			{
				GUI.DrawTexture(rectSmash, smashTexture);
				if ( checkClick( false ) )
				{
					setSmash( true );
					isStand = false;
				}else{
					setSmash( false );
				}
			}else{
				setSmash( false );
			}


			getAnim().SetBool("isStand", isStand );
		}


	}
	
	public bool checkClick( bool isSpin )
	{

		Rect rectChoosen = isSpin ? rectSpin : rectSmash;

		Vector2 coords;


		if( Application.platform == RuntimePlatform.WindowsEditor )
		{

			if ( Input.GetMouseButton(0) && isSpin )
			{
				return true;
			}
			if ( Input.GetMouseButton(1) && !isSpin )
			{
				return true;
			}

		}else{

			for( int i = 0; i < Input.touchCount; i ++ ) {

				// Touch y is flipped because touch positions start at the bottom and GUI positions
				// at the top. ConvertToCoords then maps the point into the 670 by 480 space, and a
				// result of exactly zero is ignored.
				coords = ConvertToCoords(Input.GetTouch(i).position.x, Screen.height - Input.GetTouch(i).position.y);
				if( coords != Vector2.zero && rectChoosen.Contains( coords ) ) 
					return true;

			}


		}

		return false;

	}

	private Vector2 ConvertToCoords(float x, float y)
	{
		return new Vector2(670 * x / Screen.width, 480 * y / Screen.height);
	}

	/// <summary>
	/// Passing true switches from spin to smash. Passing false switches back to spin, but only if
	/// the character is not already spinning.
	/// </summary>
	public void pressedUser( bool value )
	{
		if( value )
		{
			setSpin( false );
			setSmash( true );
		}else{
			if( !getSpinning() )
			{
				setSpin( true );
				setSmash( false );
			}
		}
	}

}
