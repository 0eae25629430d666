using UnityEngine;

public class StarMenuMusicManager : MonoBehaviour {

	public AudioSource loop;

	private bool loopStarted;
	private bool musicStarted;

	// Use this for initialization
	void Start () {
		loop.Play();

		// A missing key counts as 1, so music plays unless sounds were turned off.
		if(PlayerPrefs.GetInt("SoundsOn", 1) == 0 )
		{
			setMute(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void setMute(bool mute)
	{
		loop.mute = mute;
	}
}
