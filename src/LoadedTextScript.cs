using UnityEngine;

public class LoadedTextScript : MonoBehaviour {

	/// <summary>
	/// determines if the level was loaded or not.
	/// </summary>
	private bool loaded;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The label is rewritten every frame.
		GetComponent<GUIText>().text = "Loaded: " + loaded;
	}

	/// <summary>
	/// registers that we must have loaded the first level.
	/// </summary>
	/// <param name="level">Level.</param>
	void OnLevelWasLoaded(int level)
	{
		Debug.Log (level);
		// Only build index 1 sets the flag, and nothing clears it afterwards.
		if (level == 1)
		{
			loaded = true;
		}
	}
}
