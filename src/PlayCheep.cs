using UnityEngine;

public class PlayCheep : MonoBehaviour {
	public AudioSource pio1;
	public AudioSource pio2;
	public AudioSource pio3;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// randomly plays a 'random bird sound'.
	/// </summary>
	public void PlayRandom()
	{
		// Both keys default to 1, so the chirp is on unless one was saved as 0.
		if (PlayerPrefs.GetInt("SoundsOn", 1) != 0 && PlayerPrefs.GetInt("CheepOn", 1) != 0)
		{
			// The integer upper bound is exclusive, so this picks 1, 2 or 3 evenly.
			int sound = UnityEngine.Random.Range(1, 4);
			switch(sound) {
				case 1:
					pio1.Play ();
					break;
				case 2:
					pio2.Play ();
					break;
				case 3:
					pio3.Play ();
					break;
			}
		}

	}

	/// <summary>
	/// All three sources are stopped regardless of the sound settings.
	/// </summary>
	public void shutUpBird()
	{
		pio1.Stop();
		pio2.Stop();
		pio3.Stop();
	}
}
