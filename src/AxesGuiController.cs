using UnityEngine;

public class AxesGuiController : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		// Shows raw and smoothed vertical axis for input tuning.
		this.guiText.text = "0  -  0";
	}
	
	// Update is called once per frame
	void Update ()
	{
		this.guiText.text = Input.GetAxisRaw("Vertical") + "  -  " + Input.GetAxis("Vertical");
	}
}
