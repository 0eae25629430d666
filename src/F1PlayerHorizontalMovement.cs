/*
 * Drives the player forward along x at a speed that grows by acceleration each second and, unless
 * levelBuild is set, streams level pieces ahead of it. A new piece is instantiated when the
 * player's x plus levelCreationDistance passes the current piece's end, and it is shifted to start
 * at that end; its code comes from an ObstacleShuffleBag. Once the bag is empty a nest piece is
 * placed and its start becomes the win point. Some codes flip later pieces upside down. Triggers
 * other than power-ups stop the player, and restartGame rebuilds the pieces and the bag.
 */
using UnityEngine;
using System.Collections.Generic;

public class F1PlayerHorizontalMovement : MonoBehaviour, Pausable
{
	/// <summary>
	/// When set, hits are ignored only while the player's x is at most 100.
	/// </summary>
	public bool godMode;
	public float velocity;
	//How fast the velocty will increase
	public float acceleration;
	
	//To be played when hit
	public GameObject sounds;

	//En caso de que se usen objetos especiales
	public int[] specialObstaclesDescription;
	/// <summary>
	/// Shuffle bag codes that toggle inversion for the pieces placed after them.
	/// </summary>
	public int[] invertedLevels;

	/// <summary>
	/// Total codes the bag is built with; the nest piece is placed only when obstaclesCreated
	/// equals this value.
	/// </summary>
	public int numObstacles = 20;
	/// <summary>
	/// How many random normal pieces come first, before any special piece can appear.
	/// </summary>
	public int numObstaclesIntro = 5;

	//To be enabled when hit
	public GameObject blood;
	
	//A predefined level or a random one
	public bool levelBuild;
	
	//First level of the game
	public GameObject startLevel;
	
	//List of level prefabs
	public List<GameObject> prefabList = new List<GameObject>();
	/// <summary>
	/// A special code -k instantiates element k-1, so entries of specialObstaclesDescription act as
	/// 1-based indexes into this list.
	/// </summary>
	public List<GameObject> specialPrefabList = new List<GameObject>();
	
	//List of clones already instantiated
	private List<GameObject> activeLevels = new List<GameObject>();
	private List<GameObject> activePowerUps = new List<GameObject>();
	
	//Distance ahead from player where to instantiate new stuff
	public float levelCreationDistance;
	
	//GUI text
	public GUIText distanceText;

	public GameObject powerUp;
	public GameObject birdHouse;
	public float powerUpProbability;
	public int puEnergyIncrease;

	public Material boxShinningMaterial;

	public GameObject sideCamera;

	/// <summary>
	/// Counts placed pieces; placing the nest raises it past numObstacles, so the nest is placed
	/// only once per run.
	/// </summary>
	private int obstaclesCreated;
	
	private bool inverted;
	private bool pauseFlag = false;

	float velocityAtStart;

	GameObject absorvingObstacle;

	GameObject currentLevel;
	GameObject lastLevel;
	GameObject nextLevel;

	/// <summary>
	/// MaxValue until the nest is placed, so the victory check in Update cannot fire earlier.
	/// </summary>
	float winPoint = float.MaxValue;
	public float victoryLerp;

	float bgXSize;
	int bgScalations;
	float levelSize;

	int tubesInRun;
	private Vector3 velocityOnPause;

	/// <summary>
	/// Point the player glides to after victory, set when the nest piece is placed.
	/// </summary>
	Vector3 nestPoint;
	private bool victory;

	ObstacleShuffleBag shuffleBag;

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

		// The start level is placed directly and is not one of the bag's codes.
		shuffleBag = new ObstacleShuffleBag(prefabList, specialPrefabList, this.numObstacles, this.numObstaclesIntro, this.specialObstaclesDescription);
	}
	
	public bool GetVictory()
	{
		return this.victory;
	}

	// Update is called once per frame
	void Update ()
	{
		if(!this.pauseFlag)
		{
			if(!victory)
			{
				// Victory zeroes velocity, so in this same frame the movement branch is skipped
				// and the velocity == 0 branch shows the menu and begins the glide to the nest.
				if(transform.position.x >= winPoint)
				{
					velocity=0;
					this.gameObject.transform.rigidbody.velocity = new Vector3(0, 0, 0);
					victory = true;
					this.gameObject.transform.rigidbody.useGravity = false;
					Debug.Log("Victory! position"+transform.position.x+" winpoint: "+winPoint);
				}
			}
			if(this.velocity > 0)
			{
				this.transform.position = new Vector3(this.transform.position.x + (this.velocity * Time.deltaTime), 
			                                     this.transform.position.y, this.transform.position.z);
				this.velocity = this.velocity + (this.acceleration * Time.deltaTime);
				
				if (!this.levelBuild)
				{
					// Every current piece needs a LevelEndPosition component; its X is the world x
					// at which the following piece is made to start.
					float currentLevelEnd = this.currentLevel.GetComponent<LevelEndPosition>().X;
					if(shuffleBag.HasNext()){
						if(this.nextLevel == null)
						{
							//Instantiate the next level, hidden before the current one
							if(transform.position.x + this.levelCreationDistance > currentLevelEnd)
							{
								// Positive codes select normal prefabs and negative codes special
								// ones; see InstantiateFromShuffleBag.
								int ficha = shuffleBag.Next();
								this.nextLevel = InstantiateFromShuffleBag(ficha);

								if(inverted)
								{
									// Inverted pieces are rotated half a turn about x; in both
									// branches the prefab's own x acts as an offset from the
									// current piece's end.
									this.nextLevel.transform.Rotate(new Vector3(180, 0, 0));
									this.nextLevel.transform.position = new Vector3(this.nextLevel.transform.position.x + 
									                                              currentLevelEnd,
									                                              this.nextLevel.transform.position.y,
									                                              this.nextLevel.transform.position.z);
								}
								else
								{
									this.nextLevel.transform.position = new Vector3(this.nextLevel.transform.position.x + 
									                                              currentLevelEnd,
									                                              this.nextLevel.transform.position.y,
									                                              this.nextLevel.transform.position.z);
								}
								this.activeLevels.Add(this.nextLevel);
								this.obstaclesCreated ++;

								// The toggle happens after placement, so a matching piece keeps
								// the old orientation and only the pieces after it flip; a second
								// matching piece flips them back.
								bool higherChange=false;
								for(int i=0; (!higherChange) && i<invertedLevels.Length; i++)
								{
									if(ficha == invertedLevels[i])
									{
										higherChange = true;
									}
								}

								if(higherChange)
								{
									this.inverted = !this.inverted;
								}
							}								
						}
					}
					else if(obstaclesCreated == numObstacles) //SpaceShip nest
					{
						// Reached the frame after the bag empties and its last piece becomes
						// current; the nest is placed at once, without the lookahead distance
						// check.
						this.nextLevel = (GameObject)(Instantiate(this.birdHouse));
						
						if(inverted)
						{
							this.nextLevel.transform.Rotate(new Vector3(180, 0, 0));
							this.nextLevel.transform.position = new Vector3(this.nextLevel.transform.position.x + 
							                                                currentLevelEnd,
							                                                this.nextLevel.transform.position.y,
							                                                this.nextLevel.transform.position.z);
						}
						else
						{
							this.nextLevel.transform.position = new Vector3(this.nextLevel.transform.position.x + 
							                                                currentLevelEnd,
							                                                this.nextLevel.transform.position.y,
							                                                this.nextLevel.transform.position.z);
						}
						this.activeLevels.Add(this.nextLevel);
						this.obstaclesCreated ++;

						float altitudeDiff = 5.35f;
						if(inverted)
						{
							altitudeDiff *= -1;
						}
						
						nestPoint = new Vector3(nextLevel.transform.position.x + 3.6f, nextLevel.transform.position.y + altitudeDiff, nextLevel.transform.position.z);
						// Victory fires once the player's x reaches the start of the nest piece.
						winPoint = currentLevelEnd;
					}		

					// Measured once, from the width of the first child's renderer in the first
					// streamed piece; restartGame does not reset it.
					if(levelSize == 0)
					{
						if(nextLevel != null)
						{
							this.levelSize = nextLevel.transform.GetChild(0).renderer.bounds.size.x;
						}
					}			

					// For streamed pieces the lookahead condition that created nextLevel still
					// holds, so the new piece becomes current in the frame it is made, and the
					// next one is created when the player nears its end.
					if(nextLevel != null)
					{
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
				// Velocity is exactly zero after a hit or a victory; the menu flag is set on every
				// such frame.
				gameObject.GetComponent<F1InGameGUIManager>().showMenu = true;

				if(victory)
				{
					// The glide moves a fixed fraction of the remaining distance each frame, not
					// scaled by deltaTime, so it eases toward nestPoint and its speed depends on
					// frame rate.
					this.transform.position = Vector3.Lerp(this.transform.position, nestPoint, victoryLerp);
					this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, 0)), victoryLerp);
				}
			}
	
			((F1AchievementManager)(this.GetComponent("F1AchievementManager"))).updateHorizontalMovement
				(
					this.velocity > 0, transform.position.x,
					this.velocity, tubesInRun, victory
				);
		}
	}

	/// <summary>
	/// Maps a bag code to a prefab: code 3 gives prefabList[2], and code -2 gives
	/// specialPrefabList[1].
	/// </summary>
	GameObject InstantiateFromShuffleBag(int ficha)
	{
		GameObject gameObject=null;
		if(ficha>0)
		{
			gameObject = (GameObject)(Instantiate(this.prefabList[ficha-1]));
		}
		else
		{
			gameObject = (GameObject)(Instantiate(this.specialPrefabList[ficha*-1-1]));
		}
		return gameObject;
	}

	void OnTriggerEnter(Collider other)
	{
		// Power-ups are recognised only by the default name that an instantiated clone gets.
		if(other.name.Equals("PowerUp(Clone)"))
		{
			Destroy(other.gameObject);
			((F1AchievementManager)(this.GetComponent("F1AchievementManager"))).updateEnergyPowerUpPicked();
		}
		else
		{
			// Every other trigger counts as a hit. The hit sound plays unless the SoundsOn
			// preference is 0, and that preference defaults to on.
			sideCamera.GetComponent<PlayCheep>().shutUpBird();
			if(PlayerPrefs.GetInt("SoundsOn", 1)!=0)
			{
				sounds.audio.Play();
			}

			if(!godMode || (transform.position.x>100) )
			{
				// Pushes the player back 0.25 and 0.4 against its vertical motion: a rising player
				// moves down and any other moves up.
				transform.position += new Vector3(-0.25f, 0, 0);

				if(this.gameObject.transform.rigidbody.velocity.y > 0 )
				{
					transform.position += new Vector3(0, -0.4f, 0);
				}
				else
				{
					transform.position += new Vector3(0, 0.4f, 0);
				}		

				// Zero velocity also stops jumping in F1PlayerVerticalMovement, and the next
				// Update shows the menu.
				velocity = 0;
				this.gameObject.transform.rigidbody.useGravity = false;
				this.gameObject.transform.rigidbody.velocity = new Vector3(0, 0, 0);
				this.blood.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Restores the run to its initial state. It resets position, counters and the win point,
	/// destroys every streamed piece, places a fresh start level and builds a new bag with a new
	/// random order. It also resets the sibling F1PlayerVerticalMovement and F1AchievementManager.
	/// </summary>
	public void restartGame()
	{
		this.transform.position = new Vector3(0, 10f, this.transform.position.z);
		this.gameObject.transform.rigidbody.useGravity = true;
		
		blood.SetActive(false);
		tubesInRun = 0;
		inverted = false;
		obstaclesCreated = 0;

		winPoint = float.MaxValue;
		victory = false;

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
		this.GetComponent<F1PlayerVerticalMovement>().setStartConfig();
		this.GetComponent<F1AchievementManager>().restart();
		this.absorvingObstacle = null;
		this.pauseFlag = false;

		shuffleBag = new ObstacleShuffleBag(prefabList, specialPrefabList, this.numObstacles, this.numObstaclesIntro, this.specialObstaclesDescription);
	}	
		
	/// <summary>
	/// The flag is set only while moving, but the rigidbody is frozen and its velocity saved in
	/// every case.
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
		
		// Gravity comes back only if the player is still moving, so a player stopped by a hit or a
		// victory stays in place.
		this.rigidbody.useGravity = velocity > 0;
		this.rigidbody.velocity = this.velocityOnPause;
	}
}
