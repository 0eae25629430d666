using UnityEngine;

public class LightChanger : MonoBehaviour {

	/// <summary>
	/// the light GameObject of the player.
	/// </summary>
	public GameObject playerLights;

	/// <summary>
	/// the scenery light object
	/// </summary>
	public GameObject sceneryLights;

	/// <summary>
	/// the sounds game object which we need to play sounds from.
	/// </summary>
	public GameObject sounds;

	/// <summary>
	/// the background game object.
	/// </summary>
	public GameObject background;

	/// <summary>
	/// the particles game object.
	/// </summary>
	public GameObject particles;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		// Space is also the jump key in FPlayerVerticalMovement.
		if (Input.GetKeyDown(KeyCode.Space))
		{
			switchLights();
		}
	}

	/// <summary>
	/// Switchs the lights.
	/// </summary>
	private void switchLights()
	{
		// Each object flips from its own current state. If they start out of step they stay out of
		// step, and isLightsOn reads only sceneryLights.
		playerLights.SetActive(!playerLights.activeInHierarchy);
		sceneryLights.SetActive(!sceneryLights.activeInHierarchy);
		background.SetActive(!background.activeInHierarchy);
		particles.SetActive(!particles.activeInHierarchy);

		// This runs after the toggle, so the spheres are deactivated when the player lights come
		// on. PlayerVerticalMovement must be on this GameObject.
		if (playerLights.activeInHierarchy)
			((PlayerVerticalMovement) this.GetComponent ("PlayerVerticalMovement")).deactivateSpheres();

		sounds.audio.Play();
	}

	/// <summary>
	/// Sets the lights of the game.
	/// </summary>
	/// <param name="on">If set to <c>true</c> on.</param>
	public void  setLights(bool on)
	{
		// The lights switch only when the state differs, so repeated calls with the same value
		// play no sound.
		bool currentLight = isLightsOn();

		if (currentLight != on)
		{
			switchLights();
		}
	}

	/// <summary>
	/// Determines whether this instance is lights on.
	/// </summary>
	/// <returns><c>true</c> if this instance is lights on; otherwise, <c>false</c>.</returns>
	public bool isLightsOn()
	{
		return sceneryLights.activeInHierarchy;
	}
}
