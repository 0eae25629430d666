using UnityEngine;

public class MainCameraFollower : MonoBehaviour {
	/// <summary>
	/// The player which this camera is following.
	/// </summary>
	public GameObject player;

	/// <summary>
	/// the offset from the player when the camera is in no mode.
	/// </summary>
	public float noZoomOffset;

	/// <summary>
	/// the amount of offset when the lights of the player are turned on.
	/// </summary>
	public float lightOffset;

	/// <summary>
	/// the amount of offset when the player light is turned off.
	/// </summary>
	public float darkOffset;

	/// <summary>
	/// the field of view when the player has his light turned on.
	/// </summary>
	public float lightField;

	/// <summary>
	/// the field of view while the player has his light off.
	/// </summary>
	public float darkField;

	/// <summary>
	/// the smooth lerp speed of the camera.
	/// </summary>
	public float lerpSmooth;

	/// <summary>
	/// determines if this camera should be in zoom mode or not.
	/// </summary>
	public bool zoomMode;

	/// <summary>
	/// determnies if the camera is in dark mode or not.
	/// </summary>
	public bool centerDarkMode;

	// Use this for initialization
	void Start () {
		// Every mode keeps y at 2.5 and z at -10, except dark zoom, which follows the player's y.
		this.transform.position = new Vector3(lightOffset, 2.5f, -10);
	}

	// Update is called once per frame
	void LateUpdate () {
		// zoomMode takes precedence over centerDarkMode. With neither set, the camera snaps to the
		// player with no smoothing.
		if (zoomMode)
		{
			doZoomMode();
		}
		else if (centerDarkMode)
		{
			doCenterDarkMode();
		}
		else
		{
			this.transform.position = new Vector3(player.transform.position.x + noZoomOffset, 2.5f, -10);
		}
	}

	/// <summary>
	/// this is the do zoom mode which is used in the first level.
	/// </summary>
	private void doZoomMode()
	{
		// LightChanger must be on the player object.
		if (((LightChanger) player.GetComponent("LightChanger")).isLightsOn())
		{
			
			// Each frame closes a fraction of the remaining distance. With lerpSmooth 5 at 60 fps,
			// that is about 8 percent. Mathf.Lerp clamps the factor at 1.
			this.transform.position = new Vector3(Mathf.Lerp(this.transform.position.x, player.transform.position.x + lightOffset, Time.deltaTime * lerpSmooth), 2.5f, -10);
			this.transform.camera.fieldOfView = Mathf.Lerp (this.transform.camera.fieldOfView, lightField, Time.deltaTime * lerpSmooth);
		}
		else
		{
			
			// This is the only mode where the camera height follows the player.
			this.transform.position = new Vector3(Mathf.Lerp(this.transform.position.x, player.transform.position.x + darkOffset, Time.deltaTime * lerpSmooth), player.transform.position.y, -10);
			this.transform.camera.fieldOfView = Mathf.Lerp (this.transform.camera.fieldOfView, darkField, Time.deltaTime * lerpSmooth);
		}
	}

	/// <summary>
	/// does the center dark mode movement.
	/// </summary>
	private void doCenterDarkMode()
	{
		if (((LightChanger) player.GetComponent("LightChanger")).isLightsOn())
		{
			this.transform.position = new Vector3(Mathf.Lerp(this.transform.position.x, player.transform.position.x + lightOffset, Time.deltaTime * lerpSmooth), 2.5f, -10);
		}
		else
		{
			// With the lights off, the camera centres on the player with no offset.
			this.transform.position = new Vector3(Mathf.Lerp(this.transform.position.x, player.transform.position.x, Time.deltaTime * lerpSmooth), 2.5f, -10);
		}
	}
}
