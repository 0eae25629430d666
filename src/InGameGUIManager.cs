using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws the game-over and pause windows. Queued achievement pop-ups are shown one at a time, in
/// the order they were added.
/// </summary>
public class InGameGUIManager : MonoBehaviour , Pausable {

	/// <summary>
	/// determine if the menu should apear or not.
	/// </summary>
	public bool showMenu;

	/// <summary>
	/// determines if the pause menu should appear or not.
	/// </summary>
	public bool showPause;

	/// <summary>
	/// x proportion of the games aspect.
	/// </summary>
	public int menuBoxWidthProportion;

	/// <summary>
	/// y proportion of the games aspect.
	/// </summary>
	public int menuBoxHeightProportion;
	
	/// <summary>
	/// The in game menu skin.
	/// </summary>
	public GUISkin InGameMenuSkin;

	/// <summary>
	/// The in game menu title skin.
	/// </summary>
	public GUISkin InGameMenuTitleSkin;

	/// <summary>
	/// The in game menu try again skin.
	/// </summary>
	public GUISkin InGameMenuTryAgainSkin;

	/// <summary>
	/// Determines the width of the star.
	/// </summary>
	public int starW = 100;

	/// <summary>
	/// Determines the height of the star.
	/// </summary>
	public int starH = 100;

	/// <summary>
	/// The achievement to show.
	/// </summary>
	private Bridaro.Achievement achievementShowing;

	/// <summary>
	/// The show time mark. 
	/// </summary>
	private float showAchievementTimeMark;
	
	/// <summary>
	/// The star being shown.
	/// </summary>
	public Texture drawStar;

	/// <summary>
	/// the achievements which should be shown.
	/// </summary>
	private List<Bridaro.Achievement> achievementsToShow = new List<Bridaro.Achievement> ();

	/// <summary>
	/// the number of seconds which we take to turn the achievement showing off.
	/// </summary>
	public float timeToShowAchievement;

	/// <summary>
	/// The achievement GUI GameObject.
	/// </summary>
	public GameObject achievementGUI;

	/// <summary>
	/// The keyboard helper object.
	/// </summary>
	public GameObject keyboardHelper;

	/// <summary>
	/// The main camera.
	/// </summary>
	public Camera mainCamera;

	/// <summary>
	/// The in game status object.
	/// </summary>
	public GameObject inGameStatusGameObject;
	
	// Use this for initialization
	public void Start () {

	}

	// Update is called once per frame
	public void Update () {
		
		// Escape leaves for the main menu only from the game-over menu, and only when no
		// achievement is showing or queued. InGameStatus also toggles pause on Escape, but pause
		// here is ignored while showMenu is set.
		if (achievementShowing == null && achievementsToShow.Count == 0 && showMenu && !showPause && Input.GetKey(KeyCode.Escape))
		{
			returnToMainMenu();
		}

		// we are currently showing something.
		if (achievementShowing != null)
		{
			// if the time has passed then we must stop showing the achievement.
			if (Time.time > showAchievementTimeMark + timeToShowAchievement)
			{
				achievementShowing = null;
				// Hiding moves the GUI up one unit, which undoes the downward shift in
				// drawAchievement.
				achievementGUI.transform.position += new Vector3(0, 1, 0);
			}
			else
			{
				// if the time has not passed then let us just show it again.
				drawAchievement();
			}
		}
		else if (achievementsToShow.Count > 0)
		{
			// we are not showing anything and there is something in the list which need to be shown.
			achievementShowing = achievementsToShow[0];

			achievementsToShow.RemoveAt(0);

			showAchievementTimeMark = Time.time;
		}
	}

	/// <summary>
	/// adds an achievement to the list of achievements to be shown.
	/// </summary>
	/// <param name="ach"></param>
	public void showAchievement(Bridaro.Achievement ach)
	{
		// Duplicates aren't filtered, so the same achievement added twice is shown twice.
		achievementsToShow.Add(ach);
	}
	
	// Draws the in game menus.
	private void OnGUI () {

		// set the current GUI style to the InGameMenuSkin we are using for the first menu.
		GUI.skin = InGameMenuSkin;

		/*********************
		 * PAUSE GUI DISPLAY *
		 *********************/
		if (showPause)
		{
			// Box size is a percentage of the screen. With a proportion of 50 on an 800-wide
			// screen, the width is 400 and x is 200. This box is centred vertically.
			int boxWidth = (Screen.width * menuBoxWidthProportion)/100;
			int boxHeight = (Screen.height * menuBoxHeightProportion)/100;
			int boxX = (Screen.width - boxWidth) / 2;
			int boxY = (Screen.height - boxHeight)/2;
			
			Rect menuRect = new Rect(boxX, boxY, boxWidth, boxHeight);
			
			// Both windows use id 0, and the game-over window is skipped while an achievement
			// shows.
			GUILayout.Window(0, menuRect, drawPause, "");
		}

		/*********************
		 * MENU GUI DISPLAY *
		 *********************/
		if (showMenu && achievementShowing == null)
		{

			int boxWidth = (Screen.width * menuBoxWidthProportion)/100;
			int boxHeight = (Screen.height * menuBoxHeightProportion)/100;
			int boxX = (Screen.width - boxWidth) / 2;
			// The game-over box sits at a ninth of the spare height, above centre. On a 600-high
			// screen at 60 percent, the box is 360 high with y = 240/9 = 26.
			int boxY = (Screen.height - boxHeight)/9;
			
			Rect menuRect = new Rect(boxX, boxY, boxWidth, boxHeight);
			
			GUILayout.Window(0, menuRect, drawMenu, "");

		}
	}

	protected virtual void drawMenu(int windowID)
	{
		// whenever we have to make a more complex GUI display we must use a vertical/horizontal layout.
		GUILayout.BeginVertical ();
		
		// The skin is switched per control to style the title and the try-again button. It goes
		// back to the menu skin for the remaining buttons.
		GUI.skin = InGameMenuTitleSkin;
		
		// notice that this GUI draws a LABEL to show "GAME OVER"
		GUILayout.Label ("Game Over");
		
		GUI.skin = InGameMenuTryAgainSkin;
		
		// notice that this GUI draws a BUTTON to show some action/tells us that we clicked the button called "try agian"
		if ( GUILayout.Button ("Try again") ) {
			((FPlayerHorizontalMovement) this.GetComponent ("FPlayerHorizontalMovement")).restartGame ();
			showMenu = false;
		}
		
		GUI.skin = InGameMenuSkin;

		// continue to draw buttons
		if ( GUILayout.Button ("Back to main menu") ) {
			returnToMainMenu();
		}

		// try photon rush button
		
	
		if ( GUILayout.Button ("Try Photon Rush") )
		{
			
			// Just probe the current running platform using the RuntimePlatform enumeration.
			if(Application.platform == RuntimePlatform.Android) {
				// The store page depends on the running platform. Any other platform opens the web
				// page.
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.BridaroStudios.PhotonRush");
			} else if (Application.platform == RuntimePlatform.WP8Player) {
				Application.OpenURL("http://windowsphone.com/s?appId=YOUR_APP_ID");
			} else {
				Application.OpenURL("http://www.studio-site.example/#photon_rush");
			}
			
		}
	
	// The best score comes from the PlayerPrefs key "Tubes", and shows 0 if it was never saved.
	GUILayout.Label("Best Score: " + PlayerPrefs.GetInt("Tubes", 0));
		
		// finish drawing our buttons.
		GUILayout.EndVertical ();
	}

	private void drawPause(int windowID)
	{
		// whenever we have to make a more complex GUI display we must use a vertical/horizontal layout.
		GUILayout.BeginVertical ();
		
		GUI.skin = InGameMenuTitleSkin;
		
		// notice that this GUI draws a LABEL to show "PAUSE"
		GUILayout.Label ("Pause");
		
		GUI.skin = InGameMenuSkin;
		
		// notice that this GUI draws a BUTTON to show some action/tells us that we clicked the button called "resume"
		if ( GUILayout.Button ("Resume") ) {
			( (InGameStatus) this.inGameStatusGameObject.GetComponent("InGameStatus")).resume();
			// InGameStatus.resume reaches every registered Pausable. The pause box is hidden here
			// either way.
			showPause = false;
		}
		
		// continue to draw buttons
		if ( GUILayout.Button ("Back to main menu") ) {
			returnToMainMenu();
		}
		
		// finish drawing our buttons.
		GUILayout.EndVertical ();
	}

	/// <summary>
	/// Draws the achievement.
	/// </summary>
	private void drawAchievement()
	{
		// A y above 1 means the GUI is still in its hidden position. The texts are set once, then
		// the GUI moves down, so later frames skip this block.
		if (achievementGUI.transform.position.y > 1)
		{
			((GUIText) achievementGUI.transform.Find("AchievementTitleText").GetComponent("GUIText")).text = achievementShowing.title;

			((GUIText) achievementGUI.transform.Find("AchievementDescriptionText").GetComponent("GUIText")).text = achievementShowing.subtitle;
			achievementGUI.transform.position -= new Vector3(0, 1, 0);
		}
	}

	/// <summary>
	/// The main camera's music is stopped before the start menu loads.
	/// </summary>
	protected void returnToMainMenu()
	{
		mainCamera.GetComponent<AudioSource>().Stop();
		Application.LoadLevel("StartMenu");
		showMenu = false;
	}

	/// <summary>
	/// Pause the game.
	/// </summary>
	public void pause()
	{
		// Pause is ignored while the game-over menu is up, so both windows never open from here.
		if (!showMenu)
		{
			showPause = true;
		}
	}
	
	/// <summary>
	/// resume the game.
	/// </summary>
	public void resume()
	{
		if (!showMenu)
		{
			showPause = false;
		}
	}
}
