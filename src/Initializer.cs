/*
 * MonoBehaviour whose Awake is empty, so attaching it does nothing.
 */
using UnityEngine;

public class Initializer : MonoBehaviour {
	
	public void Awake () {
		
	}
}
