/*
 * Handles jumping and tilting of the player, and acts only while the sibling
 * F1PlayerHorizontalMovement has positive velocity. A space press or a newly begun touch adds
 * jumpVelocity to the rigidbody's vertical speed, and vertical motion is cancelled above
 * maxAltitude. Each frame the body is tilted toward an angle derived from vertical speed; with
 * lookToWhereIGo, its first child is instead turned to face the direction of motion.
 */
using UnityEngine;

public class F1PlayerVerticalMovement : MonoBehaviour, Pausable
{
	public float jumpVelocity;
	public float maxVerticalVelocity = 30;
	public float gravity;
	public float maxAltitude = 550;
	
	public float verticalAngle = 90;
	public float limitAngle = 160;
	public GameObject sideCamera;
	
	public bool lookToWhereIGo;
	
	bool pauseFlag = false;
	
	public float rotationMultiplier;
	public float angleSmooth;

	
	float nextActionTime = 0.0f;
	
	float lastVerticalInput;
	
	// Use this for initialization
	void Start ()
	{
		// Sets the scene-wide physics gravity, which affects every rigidbody, from this single
		// value.
		Physics.gravity = new Vector3(0, gravity, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!this.pauseFlag)
		{
			bool horizontalMovement = ((F1PlayerHorizontalMovement)(this.GetComponent("F1PlayerHorizontalMovement"))).velocity > 0;
	
			//If the horizontal movement is active
			if(horizontalMovement)
			{
				if(Input.GetKeyDown(KeyCode.Space) || touchInput())
				{
					// The cap is checked before the boost, so one jump can overshoot it: at 25
					// with jumpVelocity 10 and a cap of 30, the speed becomes 35.
					if(this.gameObject.transform.rigidbody.velocity.y < this.maxVerticalVelocity)
					{
						this.gameObject.transform.rigidbody.velocity = 
							new Vector3(this.gameObject.transform.rigidbody.velocity.x, 
							            this.gameObject.transform.rigidbody.velocity.y + jumpVelocity,
							            this.gameObject.transform.rigidbody.velocity.z);
						
						sideCamera.GetComponent<PlayCheep>().PlayRandom();
					}

					// The altitude limit is applied only on frames with a jump press.
					if(transform.position.y > maxAltitude)
					{
						this.gameObject.transform.rigidbody.velocity = 
							new Vector3(this.gameObject.transform.rigidbody.velocity.x, 
							            0,
							            this.gameObject.transform.rigidbody.velocity.z);
					}
				}
			}

			if(horizontalMovement)
			{
				//To rotate the player depending the vertical speed
				if(!this.lookToWhereIGo)
				{
					float angle = 0;
					// This is the speed at which the linear mapping reaches verticalAngle. With 90
					// and a rotationMultiplier of 3 it is 30, so a speed of 10 gives 30 degrees,
					// and any lower or negative speed also stays linear.
					float angleUntilLimitAngle = verticalAngle / rotationMultiplier;
					float curVelocity = this.gameObject.transform.rigidbody.velocity.y;
					if(curVelocity <= angleUntilLimitAngle)
					{
						angle = curVelocity * rotationMultiplier;
					}
					else
					{
						// Above that speed the angle grows toward limitAngle without reaching it.
						// With limitAngle 160, a speed of 30 gives 4800 / 53.3, about 90, so both
						// formulas meet.
						angle = limitAngle * curVelocity / (curVelocity+(limitAngle-verticalAngle)/rotationMultiplier);
					}
					Vector3 curAngle = this.transform.localEulerAngles;
					// localEulerAngles reports z from 0 to 360. Mapping values above 185 to
					// negatives makes the lerp start from -10 instead of 350, so it turns the
					// short way toward small angles.
					if(curAngle.z>185)
					{
						curAngle.z-=360; // for some reason the math thinks anfles go up to 360, even though they seem to go to 180,-180
					}
					this.transform.localEulerAngles = Vector3.Lerp(curAngle,new Vector3(0,0,angle),Time.deltaTime * angleSmooth);
				}
				else
				{
					Vector3 direction = new Vector3(this.GetComponent<F1PlayerHorizontalMovement>().velocity,
					                                this.gameObject.transform.rigidbody.velocity.y,
					                                0);
					Quaternion q = transform.GetChild(0).transform.rotation;
					// Eases at a quarter of the angleSmooth rate used by the tilt mode.
					transform.GetChild(0).transform.rotation = Quaternion.Lerp(q, Quaternion.LookRotation(direction), Time.deltaTime*angleSmooth*0.25f);
					Debug.Log(direction+" "+Quaternion.LookRotation(direction).eulerAngles);
				}
			}
		}
	}
	
	public void setStartConfig()
	{
		this.pauseFlag = false;
	}

	/// <summary>
	/// True only when a touch began this frame, so holding a finger does not repeat jumps.
	/// </summary>
	private bool touchInput()
	{
		bool touched = false;
		for(int i=0; !touched && (i<Input.touches.Length); i ++)
		{
			Touch tempTouch = Input.touches[i];
			//If begins to touch
			if(tempTouch.phase == TouchPhase.Began)
			{
				touched = true;
				break;
			}
		}
		
		return touched;
	}
	
	/// <summary>
	/// This class leaves the rigidbody alone; F1PlayerHorizontalMovement.pause is what freezes it.
	/// </summary>
	public void pause()
	{
		if(((F1PlayerHorizontalMovement)(this.GetComponent("F1PlayerHorizontalMovement"))).velocity > 0)
		{
			this.pauseFlag = true;
		}
	}
	
	public void resume()
	{
		this.pauseFlag = false;
	}
}
