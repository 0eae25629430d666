using UnityEngine;

public class FTouchDemo : MonoBehaviour {

	/// <summary>
	/// Text object which shows the debugging text.
	/// </summary>
	public GUIText fingersText;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		int fingers = 0;

		foreach (Touch touch in Input.touches) {
			// Ended and cancelled touches are still listed in the frame they finish, so they are
			// excluded from the count.
			if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				fingers++;
		}
		
		fingersText.text = "Fingers " + fingers;
	}
}
