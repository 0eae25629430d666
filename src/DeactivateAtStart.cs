using UnityEngine;

public class DeactivateAtStart : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		// Lets an object stay enabled in the editor but start hidden at play time.
		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
