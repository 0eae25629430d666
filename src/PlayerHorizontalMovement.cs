/*
 * Moves the player right at a constant speed, scrolls the background behind it more slowly, and
 * treats any trigger hit as game over unless godMode is set. When levelBuild is false, level
 * prefabs are chosen at random and chained together. Each new level is placed at the end X of the
 * current one, read from its LevelEndPosition component. While LightChanger reports lights on and
 * the player nears the background's first child, the background is widened. Setting velocity to
 * zero is the game-over state that OnGUI checks, and restartGame undoes the level, background and
 * speed changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerHorizontalMovement : MonoBehaviour {

	public bool godMode;
	public float velocity;
	public GameObject sounds;
	public GameObject backGround;
	/// <summary>
	/// Multiplier on the player's step for the background, so a value below 1 makes it trail and
	/// gives parallax.
	/// </summary>
	public float bgVelocityFactor;

	private float velocityAtStart;
	private Vector3 bgStartPosition;

	public List<GameObject> prefabList =  new List<GameObject>();
	public bool levelBuild;

	private GameObject currentLevel;
	private GameObject lastLevel;
	private GameObject nextLevel;

	/// <summary>
	/// Every instantiated level is added here and only destroyed on restart, so earlier levels stay
	/// in the scene until then.
	/// </summary>
	private List<GameObject> activeLevels = new List<GameObject>();

	private float bgXSize;
	/// <summary>
	/// Counts background widenings so restartGame can subtract exactly what was added.
	/// </summary>
	private int bgScalations;

	// Use this for initialization
	void Start () {
		bgStartPosition = backGround.transform.position;
		// Width of the background collider, used as the unit for each widening step.
		bgXSize = backGround.collider.bounds.size.x;

		// Saved because a collision sets velocity to 0 and restart must restore it.
		velocityAtStart = velocity;

		if(!levelBuild)
		{
			int randomLevel = Random.Range(0, prefabList.Count);
			currentLevel = (GameObject)Instantiate(prefabList[randomLevel]);
			activeLevels.Add(currentLevel);
		}
	}
	
	// Update is called once per frame
	void Update () {

		//Student-Runner effect: Player moves right at constant speed.
		transform.position = new Vector3(transform.position.x + velocity * Time.deltaTime, transform.position.y, transform.position.z);

		//Parallax effet: Background moves right at flactor speed.
		backGround.transform.position = new Vector3(backGround.transform.position.x + velocity * Time.deltaTime * bgVelocityFactor, backGround.transform.position.y, backGround.transform.position.z);

		// Random levels instantiation
		if(!levelBuild)
		{
			// Cast through the base type, so a subclass that hides X with new still gives the base
			// value here.
			float clnEndPlayerXPosition = ((LevelEndPosition)currentLevel.GetComponent("LevelEndPosition")).X;
			//If the next level not exist yet, make its generation conditional to player position.
			if(nextLevel == null)
			{
				//x10f is a security margin, is different to instantiation coordinate.
				if( transform.position.x + 10f > clnEndPlayerXPosition )
				{
					int randomLevel = Random.Range(0, prefabList.Count);
					nextLevel = (GameObject)Instantiate(prefabList[randomLevel]);
					activeLevels.Add(nextLevel);
                    // Shifts the prefab's own X by the current level's end X, so a prefab authored
                    // at 0 starts exactly where the current level ends.
                    nextLevel.transform.position = new Vector3(nextLevel.transform.position.x + clnEndPlayerXPosition, nextLevel.transform.position.y, nextLevel.transform.position.z);
                }
			}

			// Update current Level
			if(nextLevel != null)
			{
				// Once a next level exists, this promotes it to current and clears nextLevel,
				// which allows the next spawn check to run again.
				if( transform.position.x <= clnEndPlayerXPosition )
				{
					lastLevel = currentLevel;
					currentLevel = nextLevel;
					nextLevel = null;
				}
			}
		}

		//Backgraud size alway enlarging every 15f lights off/on
		if(( (LightChanger)GetComponent("LightChanger") ).isLightsOn())
		{
			// Example: with bgXSize 20, each step adds 2 to the X scale, moves the background 10
			// right and adds one texture repeat.
			if( transform.position.x + 15f > backGround.transform.GetChild(0).transform.position.x )
			{
				backGround.transform.localScale        += new Vector3(bgXSize / 10, 0, 0);
				backGround.transform.position 		   += new Vector3(bgXSize/ 2, 0, 0);
				backGround.transform.renderer.material.mainTextureScale += new Vector2 (1, 0);
				bgScalations ++;
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		sounds.audio.Play();
		
		if(!godMode)
		{
			// Zero speed is the game-over signal that OnGUI checks.
			velocity = 0;
		}
	}

	void OnGUI()
	{
		if(velocity == 0)
		{
			GUI.Box(new Rect(30,30,100,90), "Game Over");
			
			// Try again
			if(GUI.Button(new Rect(40,60,80,20),"Try again."))
			{
				restartGame();
			}	
			
			// Start Menu
			if(GUI.Button(new Rect(40,90,80,20),"Start Menu"))
			{
				Application.LoadLevel("StartMenu");
			}	
		}
	}

	void restartGame()
	{
		transform.position = new Vector3(0, transform.position.y, transform.position.z);

		//Random Mode
		if(!levelBuild)
		{
			foreach(GameObject g in activeLevels)
			{
				Destroy(g);
			}

			activeLevels.Clear();

			lastLevel = null;
			nextLevel = null;

			int randomLevel = Random.Range(0, prefabList.Count);
			currentLevel = (GameObject)Instantiate(prefabList[randomLevel]);
			activeLevels.Add(currentLevel);
		}

		//Restarting Background.
		backGround.transform.position = bgStartPosition;
		// Removes all accumulated widenings in one step: 3 widenings with bgXSize 20 subtract 6
		// from the scale.
		backGround.transform.localScale -= new Vector3(bgScalations * bgXSize / 10, 0, 0);
		backGround.transform.renderer.material.mainTextureScale -= new Vector2 (bgScalations, 0);
		bgScalations = 0;

		( (LightChanger)GetComponent("LightChanger") ).setLights(true);

		velocity = velocityAtStart;
	}
}
