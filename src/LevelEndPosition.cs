/*
 * Gives the first child's x position plus its rendered width, recomputed on every read.
 */
using UnityEngine;

public class LevelEndPosition : MonoBehaviour {

	private float x;

	// Use this for initialization
	void Start () {
	}
	
	public float X {
		get{
			x = transform.GetChild(0).position.x + transform.GetChild(0).renderer.bounds.size.x;
			return x;
		}
	}
}
