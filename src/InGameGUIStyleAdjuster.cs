/*
 * Sets a GUIText font size once at start from the screen width, picking the divisor by the game
 * object's name.
 */
using UnityEngine;

public class InGameGUIStyleAdjuster : MonoBehaviour {
	// Use this for initialization
	void Start () {
		setStyles();
	}

	private void setStyles()
	{
		// Objects with other names keep their font size.
		if (name.Equals("AchievementTitleText"))
		{
			GUIText guitext = GetComponent<GUIText>();
			guitext.fontSize = Screen.width/28;
		}
		else if (name.Equals("AchievementDescriptionText"))
		{
			GUIText guitext = GetComponent<GUIText>();
			guitext.fontSize = Screen.width/30;
		}
	}
	
	private void OnGUI()
	{
	}
}
