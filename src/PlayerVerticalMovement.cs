/*
 * Holds the player's vertical level as an integer energy clamped between energyMin and energyMax,
 * and eases the player's Y toward that value every frame. The arrow keys change energy by one and
 * recolour darkLight. A timed random fluctuation also shifts energy by one while darkLight is
 * inactive.
 */
using UnityEngine;

public class PlayerVerticalMovement : MonoBehaviour {

	public int energy;
	public int energyMax;
	public int energyMin;
	public float randomHighLimit;
	public float randomLowLimit;
	public GameObject darkLight;

	public float fluctuationPeriod = 0.5f;
	public float smooth            = 5.0f;
	public float quantumSmooth     = 0.1f;

	public GameObject topSphere;
	public GameObject bottonSphere;

	private float nextActionTime = 0.0f;
	private Color newColor;

	void Start () {
		newColor = darkLight.light.color;
	}
	
	void Update () {

		//Vertical Movement
		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			if ( energy + 1 <= energyMax )
			{
				energy = energy + 1;
				newColor = setNewColor();
			}
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			if ( energy - 1 >= energyMin )
			{
				energy = energy - 1;
				newColor = setNewColor();
			}
		}

		//Energy fluctuation
		if (Time.time > nextActionTime )
		{
			// Steps forward from the last scheduled time rather than from now, so after a stall
			// several checks run on consecutive frames.
			nextActionTime += fluctuationPeriod;
			if(! darkLight.activeInHierarchy)
			{
				float randomValue = Random.Range(0.0f, 1.0f);
				// Values up to randomLowLimit drop energy and values from randomHighLimit up raise
				// it, so limits of 0.2 and 0.8 leave 60% of checks unchanged.
				if(randomValue <= randomLowLimit)
				{
					if ( energy - 1 >= energyMin )
					{
						energy = energy - 1;
						transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, energy, transform.position.z), Time.deltaTime * quantumSmooth);
					}
				}
				else if(randomValue >= randomHighLimit)
				{
					if ( energy + 1 <= energyMax )
					{
						energy = energy + 1;
						transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, energy, transform.position.z), Time.deltaTime * quantumSmooth);
					}
				}
			}
		}

		// The Y target is energy itself, so each energy unit is one world unit of height.
		transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, energy, transform.position.z), Time.deltaTime * smooth);
		darkLight.light.color =  Color.Lerp(darkLight.light.color, newColor, Time.deltaTime * smooth);

	}

	public Color setNewColor()
	{
		HSBColor result = new HSBColor(newColor);
		// Maps the energy range onto hues from 0 to 264 degrees. Example: min 0, max 4, energy 2
		// gives 0.5 × 264 = 132 degrees, which is 0.367.
		float newHue = ( ((float)(energy - energyMin) / (energyMax - energyMin) ) * 264.0F) / 360.0f;
		result.h = newHue;
		return result.ToColor();
	}

	public void deactivateSpheres()
	{
		topSphere.SetActive(false);
		bottonSphere.SetActive(false);
	}
}
