/*
 * Moves the camera after the player in LateUpdate, so it uses the position the player reached in
 * this frame's Update. zoomMode takes priority over centerDarkMode, and with neither set the
 * camera snaps to the player plus noZoomOffset. The two eased modes read the lit state from the
 * player's FLightChanger to pick an offset; zoom mode also picks a field of view and a height.
 */
using UnityEngine;

public class FMainCameraFollower : MonoBehaviour
{
	public GameObject player;

	public float zPosition;

	public float noZoomOffset;
	public float lightOffset;
	public float darkOffset;

	public float lightField;
	public float darkField;

	public float lerpSmooth;

	public bool zoomMode;
	public bool centerDarkMode;


	// Use this for initialization
	void Start ()
	{
		// lightOffset is used here as an absolute x, not added to the player's position.
		this.transform.position = new Vector3(this.lightOffset, 2.5f, -10);
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if(this.zoomMode)
		{
			this.doZoomMode();
		}
		else if(this.centerDarkMode)
		{
			this.doCenterDarkMode();
		}
		else
		{
			this.transform.position = new Vector3(this.player.transform.position.x + this.noZoomOffset, 2.5f, this.zPosition);
		}
	}

	private void doZoomMode()
	{
		if(((FLightChanger)(player.GetComponent("FLightChanger"))).isLightsOn())
		{
			// Mathf.Lerp clamps its factor, so once deltaTime times lerpSmooth reaches 1 the
			// camera snaps instead of easing.
			this.transform.position = new Vector3(Mathf.Lerp(this.transform.position.x, this.player.transform.position.x+this.lightOffset, Time.deltaTime*this.lerpSmooth), 
			                                      2.5f, this.zPosition);
			this.transform.camera.fieldOfView = Mathf.Lerp(this.transform.camera.fieldOfView, this.lightField, Time.deltaTime*this.lerpSmooth);
		}
		else
		{
			// In the dark the camera also follows the player's height instead of the fixed 2.5.
			this.transform.position = new Vector3(Mathf.Lerp(this.transform.position.x, this.player.transform.position.x+this.darkOffset, Time.deltaTime*this.lerpSmooth), 
			                                      	player.transform.position.y, this.zPosition);
			this.transform.camera.fieldOfView = Mathf.Lerp(this.transform.camera.fieldOfView, this.darkField, Time.deltaTime*this.lerpSmooth);
		}
	}

	private void doCenterDarkMode()
	{
		if(((FLightChanger)(player.GetComponent("FLightChanger"))).isLightsOn())
		{
			this.transform.position = new Vector3(Mathf.Lerp(this.transform.position.x, this.player.transform.position.x+this.lightOffset, Time.deltaTime*this.lerpSmooth), 
			                                      2.5f, this.zPosition);
		}
		else
		{
			// In the dark the camera centers on the player's x with no offset.
			this.transform.position = new Vector3(Mathf.Lerp(this.transform.position.x, this.player.transform.position.x, Time.deltaTime*this.lerpSmooth),
			                                      2.5f, this.zPosition);
		}
	}
}
