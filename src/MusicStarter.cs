using UnityEngine;

public class MusicStarter : MonoBehaviour {

	public AudioSource music;

	// Use this for initialization
	void Start ()
	{
		// SoundsOn defaults to 1 when unset, so the music plays unless 0 has been saved.
		if (PlayerPrefs.GetInt ("SoundsOn", 1) != 0)
		{
			// we need to turn the sound option on.
			music.Play ();
		}
	}
}
