/*
 * Sways the menu camera by picking a random target rotation within ±10 degrees on each axis every
 * secondsToRotate seconds. It eases the camera toward that target each frame.
 */
using UnityEngine;

public class StarMenuCameraChill : MonoBehaviour {

	public float secondsToRotate;
	public float angleSmooth;

	private float nextActionTime = 0.0f;
	private Vector3 nextAngle = new Vector3(0, 0, 0);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Time.time > nextActionTime )
		{
			float z = Random.Range(-10.0f, 10.0f);
			float y = Random.Range(-10.0f, 10.0f);
			float x = Random.Range(-10.0f, 10.0f);

			nextAngle = new Vector3(z, y, x);
			nextActionTime = Time.time + secondsToRotate;
		}

		Vector3 thisRotation = this.transform.localEulerAngles;
		
		// Unity reports angles from 0 to 360, so 350 becomes -10. This lets the lerp take the
		// short way toward the small targets.
		if(thisRotation.x > 180) thisRotation.x -= 360.0f;
		if(thisRotation.y > 180) thisRotation.y -= 360.0f;
		if(thisRotation.z > 180) thisRotation.z -= 360.0f;
		
		this.transform.localEulerAngles = Vector3.Lerp(thisRotation, nextAngle, Time.deltaTime * angleSmooth);
	}
}
