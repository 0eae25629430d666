using UnityEngine;

public class MainMenuPhotonRotation : MonoBehaviour {

	/// <summary>
	/// The X rotate speed.
	/// </summary>
	public float rotateX;

	/// <summary>
	/// The Y rotate speed.
	/// </summary>
	public float rotateY;

	/// <summary>
	/// The Z rotate speed.
	/// </summary>
	public float rotateZ;

	// Update is called once per frame
	void Update () {
		// Speeds are in degrees per second. Scaling by deltaTime keeps the spin independent of
		// frame rate.
		transform.Rotate(new Vector3(rotateX, rotateY, rotateZ) * Time.deltaTime);
	}
}
