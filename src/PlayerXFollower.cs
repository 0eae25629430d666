using UnityEngine;

public class PlayerXFollower : MonoBehaviour {

	public GameObject player;

	private float xAtStart;

	// Use this for initialization
	void Start () {
		// The start x is kept as an offset from the player, who starts and restarts at x 0.
		xAtStart = transform.position.x;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(player.transform.position.x + xAtStart, transform.position.y, transform.position.z);
	}
}
