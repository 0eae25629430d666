using UnityEngine;

public class HideAchievementOn3Frame : MonoBehaviour {
	private int frame = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		frame++;

		// The object moves up one unit only once, on the third Update. The counter keeps growing
		// afterwards with no further effect.
		if (frame == 3)
		{
			gameObject.transform.position += new Vector3(0, 1, 0);
		}
	}
}
