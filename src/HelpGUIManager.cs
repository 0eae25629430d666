using UnityEngine;

public class HelpGUIManager : MonoBehaviour {
	GUIText guitext;

	// Use this for initialization
	void Start () {
		guitext = GetComponent<GUIText>();
		setStyle();
	}

	private void setStyle()
	{
		// Font size scales with screen width by integer division. A width of 1920 gives 64.
		guitext.fontSize = Screen.width/30;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void OnGUI()
	{
	}
}
