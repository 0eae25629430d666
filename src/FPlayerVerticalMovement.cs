using UnityEngine;

/// <summary>
/// Tapping adds jumpVelocity to the current vertical speed and tilts the body to follow the climb.
/// Both happen only while FPlayerHorizontalMovement reports a positive velocity.
/// </summary>
public class FPlayerVerticalMovement : MonoBehaviour , Pausable {

	/// <summary>
	/// the velocity of the player when he/she jumps.
	/// </summary>
	public float jumpVelocity;

	/// <summary>
	/// The side camera which holds the sounds for the player.
	/// </summary>
	public GameObject sideCamera;

	/// <summary>
	/// determines if the game is paused or not.
	/// </summary>
	private bool pauseFlag = false;

	// Use this for initialization
	void Start () {
		// This sets gravity for every rigidbody in the scene, not just this one.
		Physics.gravity = new Vector3(0,-9.8f,0);
	}

	public float rotationMultiplier;

	/// <summary>
	/// determines if the player should look to where it is going.
	/// </summary>
	public bool lookToWhereIGo;

	/// <summary>
	/// the angle on which the player should be before the second formula takes effect. The transition
	/// should be smooth.
	/// </summary>
	public float verticalAngle = 90;

	/// <summary>
	/// the angle limit for the player.
	/// </summary>
	public float limitAngle = 160;

	/// <summary>
	/// the velocity of the smooth angle transition.
	/// </summary>
	public float angleSmooth;

	/// <summary>
	/// the time which the player must wait to execute an action again.
	/// </summary>
	private float nextActionTime = 0.0f;

	private float lastVerticalInput;

	// Update is called once per frame
	void Update ()
	{
	  if (!pauseFlag)
	    {
	      // FPlayerHorizontalMovement must sit on the same GameObject. Without it, reading
	      // velocity throws a NullReferenceException.
	      bool flyMode = ((FPlayerHorizontalMovement) this.GetComponent ("FPlayerHorizontalMovement")).velocity > 0;

	      if (flyMode)
		{
		  if (Input.GetKeyDown (KeyCode.Space) || touchInput ())
		    {
		      // The jump adds to the current vertical speed instead of replacing it, so quick taps
		      // stack. A tap while falling only slows the fall.
		      transform.rigidbody.velocity = new Vector3 (transform.rigidbody.velocity.x, transform.rigidbody.velocity.y + jumpVelocity, transform.rigidbody.velocity.z);
		      sideCamera.GetComponent<PlayCheep> ().PlayRandom ();
		    }
		}

	      if (flyMode)
		{
		  if (!lookToWhereIGo)
		    {
		      float angle = 0;

		      // This if is used when the player is at a slow position so the angle reaches the right level only when the player
		      // is going to fast.
		      float slowVelocityLimit = verticalAngle / rotationMultiplier;

		      float yPlayerMovement = transform.rigidbody.velocity.y;

		      // The two formulas meet at slowVelocityLimit, so the tilt has no jump. With
		      // verticalAngle 90 and rotationMultiplier 10 the limit is 9, and both formulas give
		      // 90. The second gives 160*9/(9+7) = 90. As the speed grows, the angle approaches
		      // limitAngle.
		      if (yPlayerMovement <= slowVelocityLimit)
			{
			  // this formula is used when the player is at a low velocity speed in the y axis. The angle grows linearly
			  // with the velocity.
			  angle = yPlayerMovement * rotationMultiplier;
			}
		      else
			{
			  // when the player is not at a low velocity, the angle approaches the limit angle.
			  angle = limitAngle * yPlayerMovement / (yPlayerMovement + (limitAngle - verticalAngle) / rotationMultiplier);
			}

		      Vector3 angles = this.transform.localEulerAngles;

		      // localEulerAngles reads back in 0..360, so a tilt of -10 comes back as 350. Mapping
		      // it to -10 stops the Lerp from sweeping the long way round.
		      if (angles.z > 185)
			{
			  angles.z = angles.z - 360;
			}

		      // Vector3.Lerp clamps its factor at 1, so the tilt snaps to the target once
		      // deltaTime*angleSmooth reaches 1.
		      this.transform.localEulerAngles = Vector3.Lerp (angles, new Vector3 (0, 0, angle), Time.deltaTime * angleSmooth);
		    }
		  else
		    {
		      this.transform.rotation = Quaternion.LookRotation (this.transform.rigidbody.velocity);
		    }
		}
	    }

	}

	/// <summary>
	/// Sets the start config method
	/// </summary>
	public void setStartConfig()
	{
		pauseFlag = false;
	}

	/// <summary>
	/// determines if a touch input has happened.
	/// </summary>
	/// <returns></returns>
	bool touchInput ()
	{
		bool result = false;

		// Only a touch that began this frame counts, so holding a finger down never repeats the
		// jump.
		for (int i = 0; !result && i < Input.touches.Length; i++)
		{

			if (Input.touches[i].phase == TouchPhase.Began)
			{
				result = true;
				
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// pauses the game.
	/// </summary>
	public void pause()
	{
		// Pausing takes effect only in fly mode. Resume always clears the flag.
		bool flyMode = ((FPlayerHorizontalMovement) this.GetComponent ("FPlayerHorizontalMovement")).velocity > 0;

		if (flyMode)
			pauseFlag = true;
	}
	
	/// <summary>
	/// resumes the game.
	/// </summary>
	public void resume()
	{
		pauseFlag = false;
	}
}
