using UnityEngine;

public class ControlAidManager : MonoBehaviour
{
	/// <summary>
	/// Referenced in the editor; this component has no behaviour.
	/// </summary>
	public GameObject aid;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
