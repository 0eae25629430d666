using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class GUIEnergyManager : MonoBehaviour {

	/// <summary>
	/// The energy.
	/// </summary>
	public float energy;

	/// <summary>
	/// The billboard 1.
	/// </summary>
	public GUITexture bb1;

	/// <summary>
	/// The billboard 2.
	/// </summary>
	public GUITexture bb2;

	/// <summary>
	/// The billboard 3.
	/// </summary>
	public GUITexture bb3;

	/// <summary>
	/// The billboard 4.
	/// </summary>
	public GUITexture bb4;

	/// <summary>
	/// The billboard 5.
	/// </summary>
	public GUITexture bb5;
	
	// Update is called once per frame
	void Update () {
		HSBColor hsbColor;

		// Below 100, red darkens toward black. From 100 to 900 the hue sweeps from 0 to 0.7333;
		// for example, 500 gives 400/800*0.7333 = 0.3667. From 900 to 1000 the saturation fades to
		// white, and at 1000 and above the colour is white.
		if (energy < 100)
		{
			hsbColor = new HSBColor(0, 1, energy / 100.0f);
		}
		else if (energy >= 100 && energy < 900)
		{
			hsbColor = new HSBColor((energy - 100) / 800 * 0.73333335f, 1, 1);
		}
		else if (energy >= 900 && energy < 1000)
		{
			hsbColor = new HSBColor(0.73333335f, 1 - (energy - 900) / 100, 1);
		}
		else
		{
			hsbColor = new HSBColor(0.73333335f, 0, 1);
		}

		Color color = hsbColor.ToColor();

		GUITexture guiTex = (GUITexture) this.transform.GetComponent("GUITexture");

		guiTex.color = color;

		// Bar n lights only when energy is strictly above n*180. At exactly 180, bb1 stays off.
		if (energy / 180 > 1)
		{
			setOn(bb1);
		}
		else
		{
			setOff(bb1);
		}

		if (energy / 360 > 1)
		{
			setOn(bb2);
		}
		else
		{
			setOff(bb2);
		}

		if (energy / 540 > 1)
		{
			setOn(bb3);
		}
		else
		{
			setOff(bb3);
		}

		if (energy / 720 > 1)
		{
			setOn(bb4);
		}
		else
		{
			setOff(bb4);
		}

		if (energy / 900 > 1)
		{
			setOn(bb5);
		}
		else
		{
			setOff(bb5);
		}
	}

	/// <summary>
	/// On and off are encoded only by z, with 1 for on and -1 for off. The check skips rewriting
	/// the position when it is already set.
	/// </summary>
	void setOn (GUITexture bb)
	{
		// if the object is already not visible we really need to set to on.
		if (bb.transform.position.z < 1)
		{
			bb.transform.position = new Vector3(bb.transform.position.x, bb.transform.position.y, 1);
		}
	}

	void setOff (GUITexture bb)
	{
		// if the object is still visible we really need to set to off.
		if (bb.transform.position.z > (-1))
		{
			bb.transform.position = new Vector3(bb.transform.position.x, bb.transform.position.y, -1);
		}
	}
}
