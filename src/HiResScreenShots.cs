/*
 * Captures a screenshot on each K key press, scaled in size by superSize.
 */
using UnityEngine;

public class HiResScreenShots : MonoBehaviour
{
	private int screenshotCount;
    public int superSize = 1;   //Size multiplier
	void Update()
	{
	    if (Input.GetKeyDown("k") )
	    {
	        string name;
	        // Advances the counter past names already on disk, so existing screenshots are not
	        // overwritten.
	        do
	        {
	            screenshotCount++;
	            name = "screenshot" + screenshotCount + ".png";
	        } while (System.IO.File.Exists(name));
	
	        Application.CaptureScreenshot(name, superSize);
	    }
	}
}
