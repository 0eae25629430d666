/*
 * Drives the player forward along x with growing speed. Unless levelBuild is set, it keeps
 * appending randomly chosen pieces from prefabList, each shifted to start at the current piece's
 * end once the player is within levelCreationDistance of it. It shows the run distance as a count
 * of pieces passed and stops the player on any trigger other than a power-up. restartGame rebuilds
 * the level and resets the sibling vertical movement, achievement and light components.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPlayerHorizontalMovement : MonoBehaviour, Pausable
{
	public bool godMode;
	public float velocity;
	//How fast the velocty will increase
	public float acceleration;
	
	//To be played when hit
	public GameObject sounds;
	
	//To be enabled when hit
	public GameObject blood;
	
	//A predefined level or a random one
	public bool levelBuild;
	
	//First level of the game
	public GameObject startLevel;
	
	//List of level prefabs
	public List<GameObject> prefabList = new List<GameObject>();
	
	//List of clones already instantiated
	private List<GameObject> activeLevels = new List<GameObject>();
	private List<GameObject> activePowerUps = new List<GameObject>();
	
	//Distance ahead from player where to instantiate new stuff
	public float levelCreationDistance;
	
	//GUI text
	public GUIText distanceText;

	public GameObject powerUp;
	public float powerUpProbability;
	public int puEnergyIncrease;

	public Material boxShinningMaterial;

	public GameObject sideCamera;

	/// <summary>
	/// Set by pause only while moving; Update does nothing while it is set.
	/// </summary>
	bool pauseFlag = false;

	/// <summary>
	/// Inspector speed, restored by restartGame.
	/// </summary>
	float velocityAtStart;

	GameObject absorvingObstacle;

	GameObject currentLevel;
	GameObject lastLevel;
	GameObject nextLevel;
	
	float bgXSize;
	int bgScalations;
	float levelSize;

	int tubesInRun;
	private Vector3 velocityOnPause;


	// Use this for initialization
	void Start ()
	{
		velocityAtStart = velocity;
		if(!this.levelBuild)
		{
			this.currentLevel = (GameObject)(Instantiate(this.startLevel));
			this.activeLevels.Add(this.currentLevel);
		}

		this.distanceText.text = "0";
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!this.pauseFlag)
		{
			if(this.velocity > 0)
			{
				this.transform.position = new Vector3(this.transform.position.x + (this.velocity * Time.deltaTime), 
			                                     this.transform.position.y, this.transform.position.z);
				this.velocity = this.velocity + (this.acceleration * Time.deltaTime);
				
				if (!this.levelBuild)
				{
					float currentLevelEnd = this.currentLevel.GetComponent<LevelEndPosition>().X;
					if(this.nextLevel == null)
					{
						//Instantiate the next level, hidden before the current one
						if(transform.position.x + this.levelCreationDistance > currentLevelEnd)
						{
							// The int overload of Random.Range excludes its maximum, so any index
							// from 0 to Count-1 can be drawn.
							int ficha = UnityEngine.Random.Range(0, prefabList.Count);
							this.nextLevel = (GameObject)(Instantiate(this.prefabList[ficha]));
							this.activeLevels.Add(this.nextLevel);
							
							// The prefab's own x acts as an offset from the current piece's end.
							this.nextLevel.transform.position = new Vector3(this.nextLevel.transform.position.x + 
							                                                 
							                                                 currentLevelEnd,
							                                                 this.nextLevel.transform.position.y,
							                                                 this.nextLevel.transform.position.z);
						}
					}

					if(levelSize == 0)
					{
						if(nextLevel != null)
						{
							// Measured once, from the width of the first child's renderer in the
							// first streamed piece, and kept across restarts.
							this.levelSize = nextLevel.transform.GetChild(0).renderer.bounds.size.x;
						}
					}

					float x = this.transform.position.x;
					int numberOfTubes = 0;
					x -= startLevel.GetComponent<LevelEndPosition>().X;
					if(x>=0)
					{
						// Counts pieces passed beyond the start level's end, going up 1.6 units
						// past each piece's midpoint. With a start end of 20, levelSize 10 and a
						// player x of 45, x is 25 and (25 + 5 - 1.6) / 10 = 2.84 truncates to 2.
						// tubesInRun keeps its value while x is negative.
						numberOfTubes = (int)((x + levelSize/2 - 1.6f)/levelSize);
						tubesInRun = numberOfTubes;
					}
					distanceText.text = numberOfTubes.ToString();
		
					if(this.nextLevel != null)
					{
						// This condition still holds right after the piece is created, so the new
						// piece becomes current in the same frame and the next one is made when
						// the player nears its end.
						if(transform.position.x + this.levelCreationDistance > currentLevelEnd)
						{
							this.lastLevel = this.currentLevel;
							this.currentLevel = this.nextLevel;
							
							this.nextLevel = null;
						}
					}
				}
			}
			else if(velocity == 0)
			{                 
				// Velocity is zero after a hit; the menu flag is set on each such frame.
				gameObject.GetComponent<InGameGUIManager>().showMenu = true;
			}
	
			((AchievementManager)(this.GetComponent("AchievementManager"))).updateHorizontalMovement
				(
					this.velocity > 0, transform.position.x,
					this.velocity, tubesInRun, false
				);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// A power-up is detected only by the default name of an instantiated clone.
		if(other.name.Equals("PowerUp(Clone)"))
		{
			Destroy(other.gameObject);
			((AchievementManager)(this.GetComponent("AchievementManager"))).updateEnergyPowerUpPicked();
		}
		else
		{
			// Any other trigger is a hit; the sound plays unless SoundsOn is 0, and that
			// preference defaults to on.
			sideCamera.GetComponent<PlayCheep>().shutUpBird();
			if(PlayerPrefs.GetInt("SoundsOn", 1)!=0)
			{
				sounds.audio.Play();
			}

			// godMode protects the player only while x is at most 100.
			if(!godMode || (transform.position.x>100) )
			{
				// Nudges the player back 0.25 and 0.4 against its vertical motion.
				transform.position += new Vector3(-0.25f, 0, 0);

				if(this.gameObject.transform.rigidbody.velocity.y > 0 )
				{
					transform.position += new Vector3(0, -0.4f, 0);
				}
				else
				{
					transform.position += new Vector3(0, 0.4f, 0);
				}		

				// Zero velocity stops horizontal movement; with gravity off and the rigidbody
				// zeroed, the player is held in place.
				velocity = 0;
				this.gameObject.transform.rigidbody.useGravity = false;
				this.gameObject.transform.rigidbody.velocity = new Vector3(0, 0, 0);
				this.blood.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Resets position, gravity and the tube count, destroys every streamed piece and places a
	/// fresh start level. It then resets the sibling FPlayerVerticalMovement, AchievementManager
	/// and FLightChanger; levelSize is left as it was.
	/// </summary>
	public void restartGame()
	{
		this.transform.position = new Vector3(0, 10f, this.transform.position.z);
		this.gameObject.transform.rigidbody.useGravity = true;
		
		blood.SetActive(false);
		tubesInRun = 0;

		if(!this.levelBuild)
		{
			lastLevel = null;
			nextLevel = null;
			this.currentLevel = null;
			foreach(GameObject obj in this.activeLevels)
			{
				Destroy(obj);
			}
			this.activeLevels.Clear();

			foreach(GameObject obj in this.activePowerUps)
			{
				Destroy(obj);
			}
			this.activePowerUps.Clear();
			
			this.currentLevel = (GameObject)(Instantiate(this.startLevel));
			this.activeLevels.Add(this.currentLevel);
		}

		this.velocity = this.velocityAtStart;
		this.GetComponent<FPlayerVerticalMovement>().setStartConfig();
		this.GetComponent<AchievementManager>().restart();
		this.GetComponent<FLightChanger>().restoreLightEnergy();
		this.absorvingObstacle = null;
		this.pauseFlag = false;
	}	
		
	/// <summary>
	/// The flag is set only while moving, but the rigidbody is always frozen and its velocity saved
	/// for resume.
	/// </summary>
	public void pause()
	{
		if(velocity > 0)
		{
			this.pauseFlag = true;
		}
		//Disable the gravity and save the velocity
		this.rigidbody.useGravity = false;
		this.velocityOnPause = this.rigidbody.velocity;
		this.rigidbody.velocity = new Vector3(0, 0, 0);
	}
	
	public void resume()
	{
		this.pauseFlag = false;

		// Gravity stays off for a player stopped by a hit before pausing.
		this.rigidbody.useGravity = velocity > 0;
		this.rigidbody.velocity = this.velocityOnPause;
	}
}
