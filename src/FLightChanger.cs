/*
 * Switches between a lit and a dark look while draining lightEnergy. Lights are on when alwaysOn
 * is set, or while the Jump button or a touch on the left half of the screen is held and energy is
 * above zero; only the second case drains energy. The lit state is stored as playerLights being
 * inactive. Each frame the energy is sent to the text, the battery GUI and the AchievementManager.
 */
using UnityEngine;

public class FLightChanger : MonoBehaviour, Pausable
{
	public GameObject playerLights;
	public GameObject sceneryLights;
	public GameObject sounds;
	public GameObject background;
	public GameObject particles;
	public GameObject energyGUI;
	public GameObject bateryGUI;

	public float lightIntensity;
	public float lerpOn;
	public float lerpOff;

	public bool alwaysOn;

	public float lightEnergy;

	public float EnergyDecreaseFactor;

	bool pauseFlag = false;

	float energyAtStart;
	
	// Use this for initialization
	void Start ()
	{
		this.energyAtStart = this.lightEnergy;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!this.pauseFlag)
		{
			//Decrease the energy if the light is on and the user didn't unlocked it
			if(this.alwaysOn || ((Input.GetButton("Jump") || touchLight()) && this.lightEnergy>0))
			{
				this.setLights(true);
				if(!this.alwaysOn)
				{
					// Drains by EnergyDecreaseFactor per second and can end slightly below zero;
					// the lights then stay off until restoreLightEnergy or increaseEnergy adds
					// energy.
					this.lightEnergy -= Time.deltaTime * EnergyDecreaseFactor;				
				}

			}
			else
			{
				this.setLights(false);
			}
			// The cast truncates toward zero, so both 0.7 and -0.3 show as 0.
			energyGUI.guiText.text = "Light Energy: " + (int)this.lightEnergy;
			((GUIEnergyManager)(this.bateryGUI.GetComponent("GUIEnergyManager"))).energy = this.lightEnergy;
		
			((AchievementManager)(this.GetComponent("AchievementManager"))).updateEnergy(this.lightEnergy);
		}
			
	}
	
	private void switchLights()
	{
		if(this.isLightsOn())
		{
			this.setLights(false);				
		}
		else
		{
			this.setLights(true);
		}
	}
	
	/// <summary>
	/// Activating the background and hiding the player lights and particles is what makes
	/// isLightsOn true, so it is read after the SetActive calls. The scenery intensity then eases
	/// toward lightIntensity or 0 by a fraction scaled with deltaTime.
	/// </summary>
	public void setLights(bool on)
	{
			playerLights.SetActive(!on);
			background.SetActive(on);
			particles.SetActive(!on);
		
			if(this.isLightsOn())
			{
				this.sceneryLights.light.intensity = Mathf.Lerp(this.sceneryLights.light.intensity, this.lightIntensity, Time.deltaTime*this.lerpOn);
			}
			else
			{
				this.sceneryLights.light.intensity = Mathf.Lerp(this.sceneryLights.light.intensity, 0, Time.deltaTime*this.lerpOff);
			}
	}
	
	public bool isLightsOn()
	{
		// Lit means playerLights is inactive in the hierarchy, which an inactive parent also
		// causes.
		return !playerLights.activeInHierarchy;
	}

	public void restoreLightEnergy()
	{
		this.lightEnergy = this.energyAtStart;
		this.pauseFlag = false;
	}

	public void increaseEnergy(int inc)
	{
		this.lightEnergy += inc;
	}

	/// <summary>
	/// True for any touch that has not ended or been cancelled and whose x is left of the screen's
	/// middle, so the light stays on while a finger is held.
	/// </summary>
	private bool touchLight()
	{
		bool touched = false;
		for(int i=0; !touched && (i<Input.touches.Length); i ++)
		{
			Touch tempTouch = Input.touches[i];
			//If the touch is still held
			if(tempTouch.phase != TouchPhase.Ended && tempTouch.phase != TouchPhase.Canceled)
			{
				if(tempTouch.position.x<Screen.width/2)
				{
					touched = true;
					break;
				}
			}
		}
		
		return touched;
	}

	public void pause()
	{
		// Reads FPlayerHorizontalMovement on the same object; the flag is set only while that
		// component is moving.
		if(((FPlayerHorizontalMovement)(this.GetComponent("FPlayerHorizontalMovement"))).velocity > 0)
		{
			this.pauseFlag = true;
		}
	}
	
	public void resume()
	{
		this.pauseFlag = false;
	}
}
