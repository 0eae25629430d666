/*
 * Runs the start menu as a string-keyed state machine. Awake reconnects Google Play Games when a
 * stored flag says so, and Start sizes every skin from the screen width and builds the ranking
 * observer and facade. Start can also jump straight to a level launcher when another scene has
 * asked for the next level. Each frame, OnGUI draws one window chosen by the menu string, and the
 * draw callbacks change that string when buttons are pressed. Update handles the Escape key and
 * touch dismissal of the help screen. PlayerPrefs holds the score, nick, sound flags and sign-in
 * flag that these methods share.
 */
using System;
using System.Collections.Generic;
using Bridaro;
using UnityEngine;


/// <summary>
/// Every menu lives in this one component, and the menu field alone decides which draw method runs.
/// </summary>
public class StartMenuGuiManager : MonoBehaviour
{
	public GameObject LevelIntro;
	public GUISkin InGameMenuSkin;
	public GUISkin AboutMenuSkin;
	public GUISkin AboutMenuSkinNegrita;
	public GUISkin StartMenuTitleSkin;
	public GUISkin BackButtonSkin;
	public GUISkin InGameMenuTitleSkin;
	public GUISkin InGameMenuTryAgainSkin;
	public GUISkin RankingScrollSkin;
	public GUISkin RankingButtonsSkin;
	public GUISkin SocialButtonsSkin;
	public GUISkin AchievementMenuSkin;
	public GUISkin StartMenuSelectLevelTitleSkin;
	public GUISkin StartMenuSelectLevelSkin;
	
	public List<String> LevelNames = new List<string>();
	public List<Texture> LevelTextures = new List<Texture>();
	
	public Color meRankingColor;
	public Texture2D toggleOn16x16;
	public Texture2D toggleOff16x16;
	public Texture2D toggleOn32x32;
	public Texture2D toggleOff32x32;
	public Texture2D toggleOn64x64;
	public Texture2D toggleOff64x64;
	public Texture2D toggleOn128x128;
	public Texture2D toggleOff128x128;
	
	public GUITexture helpTexture;
	
	public Texture googlePlayGamesIcon;
	
	public Font BoldFont;
	
	/// <summary>
	/// Current screen key. OnGUI compares it exactly against "Main", "Options", "About",
	/// "Achievements", "Help", "Ranking", "Change my nick", "GameMode", "AventureLauncher" and
	/// "SelectLevel". Any other value draws nothing.
	/// </summary>
	public string menu = "Main";

  public Texture star, starbw;
	public int starW = 100, starH = 100;
	/// <summary>
	/// Window height as a percentage of the screen height. It is used with integer math in OnGUI.
	/// </summary>
	public int hProportion;
	public int wProportion;
  public float nickSpacePercent = 40;
	public int nickMaxCharacters = 15;
	
	public GUIText chivatex;
	
	private Vector2 achievementScrollPosition = new Vector2();
	private Vector2 aboutScrollPosition = new Vector2();
	private Vector2 rankingScrollPosition = new Vector2();
	private Vector2 adventureScrollPosition=new Vector2();
	/// <summary>
	/// Index into LevelNames and LevelTextures of the level picked for the launcher. -1 means no
	/// pick in the grid.
	/// </summary>
	private int levelSelection=-1;
	/// <summary>
	/// Selects the leaderboard: 0 is daily, 1 is weekly and 2 is global. drawRankingMenu and
	/// loadRanking must agree on this mapping.
	/// </summary>
	private int rankingToShow = 0;
  /// <summary>
  /// Built in Start from starW and starH, so changing those fields after Start has no effect on the
  /// star boxes.
  /// </summary>
  private GUILayoutOption[] AchievementStartLayaout;
	
	/// <summary>
	/// Becomes true only once no finger is down while help is shown. Because of this, the touch
	/// that opened help cannot also close it.
	/// </summary>
	private bool helpStable = false;
	
	private string nickString;
	
	// Facade
	private RankingFacade RankingFacadeObject;

	// Observer
	private RankingObserver RankingObserverObject;
  private void Awake ()
  {
    //Activate and authenticate GooglePlayGames if it was connected
    GooglePlayGames.PlayGamesPlatform.Activate();
    // The flag is written to 1 by a successful sign-in and to 0 by disconnecting, so a signed-in
    // player is reconnected on the next launch.
    if (PlayerPrefs.GetInt("GPGAuthenticated", 0) == 1) {
      connectGooglePlayGames();
    }
  }

	// Use this for initialization
	void Start()
  {
		AchievementStartLayaout = new GUILayoutOption[2] {GUILayout.Width(starW), GUILayout.Height(starH)};
		// Must run before the first OnGUI, because every menu relies on these font sizes and
		// toggle textures.
		setStyles();
		
		nickString = PlayerPrefs.GetString("nick", "Player");
		
		// The observer is created first because the facade takes it in its constructor.
		// drawRankingMenu later reads the download state and results from this same observer.
		RankingObserverObject = new RankingObserver();
		RankingFacadeObject = new RankingFacade(RankingObserverObject);
		
		syncGameWithServer();
		// A non-empty value means another scene asked for a level to be launched, so the menu
		// opens directly on the launcher.
		if(!AdventureInfo.LevelThatWantsNextToBeLaunched.Equals(String.Empty))
		{
			menu="AventureLauncher";
			// Picks the level after the named one. With LevelNames {A, B, C} and the value B,
			// FindIndex returns 1, so levelSelection becomes 2 and points at C. A name that is not
			// found gives -1 + 1 = 0, the first level.
			levelSelection=LevelNames.FindIndex(delegate(string levelName) { return levelName.Equals(AdventureInfo.LevelThatWantsNextToBeLaunched);})+1; // controlled exception if it let it happend it is a bug that must be fixed
			// Cleared so that later returns to this scene open the main menu as usual.
			AdventureInfo.LevelThatWantsNextToBeLaunched=String.Empty;
		}
	}

  /// <summary>
  /// Every size is an integer fraction of Screen.width, so it is computed once in Start. For a
  /// width of 1080: global text is 98, in-game menu text 108, about text 67, ranking rows 45, and
  /// button heights 135.
  /// </summary>
  void setStyles ()
  {
    SocialButtonsSkin.button.fixedHeight = Screen.width / 8;

		// Globally
		int fontSizeGlobal = Screen.width / 11;
    StartMenuSelectLevelSkin.button.fontSize =
    SocialButtonsSkin.button.fontSize =
    RankingButtonsSkin.button.fontSize =
    BackButtonSkin.label.fontSize =
    BackButtonSkin.button.fontSize =
    InGameMenuSkin.button.fontSize =
      fontSizeGlobal;

    // In game menu
    int fontSizeInGameMenu = Screen.width / 10;
		
		// AboutMenuSkin.button is set here and again a few lines below, so the later about-menu
		// size is the one that stays.
		InGameMenuSkin.label.fontSize =
    InGameMenuSkin.textField.fontSize =
    AboutMenuSkin.button.fontSize =
    InGameMenuSkin.toggle.fontSize =
      fontSizeInGameMenu;

    // About menu
    int fontSizeAboutMenu = Screen.width / 16;
		
		AboutMenuSkin.label.fontSize =
    AboutMenuSkin.button.fontSize =
    AboutMenuSkinNegrita.label.fontSize = fontSizeAboutMenu;
		
		// Achievements Menu
    AchievementMenuSkin.label.fontSize =
      Screen.width / 12;

		//InGameMenu
    InGameMenuTryAgainSkin.button.fontSize =
      Screen.width / 9;
		
		StartMenuTitleSkin.label.fontSize =
    InGameMenuTitleSkin.label.fontSize =
      Screen.width / 11;
		
		RankingScrollSkin.label.fontSize =
      Screen.width / 24;

		// Back buttons
    BackButtonSkin.button.fixedHeight =
    RankingButtonsSkin.button.fixedHeight =
      Screen.width / 8;

		// Toggles
		int toggleSize = 0;
		Texture2D toggleOnTexture;
		Texture2D toggleOffTexture;
		
		// Picks the largest toggle texture that still fits under the toggle font size. For a font
		// size of 72 this gives the 64 set; for 40 it gives the 32 set.
		if(InGameMenuSkin.toggle.fontSize >= 128)
		{
			toggleOnTexture = toggleOn128x128;
			toggleOffTexture = toggleOff128x128;
			toggleSize = 128;
		}
		else if (InGameMenuSkin.toggle.fontSize >= 64)
		{
			toggleOnTexture = toggleOn64x64;
			toggleOffTexture = toggleOff64x64;
			toggleSize = 64;
		}
		else if (InGameMenuSkin.toggle.fontSize >= 32)
		{
			toggleOnTexture = toggleOn32x32;
			toggleOffTexture = toggleOff32x32;
			toggleSize = 32;
		} 
		else
		{
			toggleOnTexture = toggleOn16x16;
			toggleOffTexture = toggleOff16x16;
			toggleSize = 16;
		}
			
		// Off states use the off texture and on states the on texture, so the box image alone
		// shows whether the toggle is checked.
		InGameMenuSkin.toggle.normal.background = toggleOffTexture;
		InGameMenuSkin.toggle.hover.background = toggleOffTexture;
		InGameMenuSkin.toggle.active.background = toggleOffTexture;
		
		InGameMenuSkin.toggle.onNormal.background = toggleOnTexture;
		InGameMenuSkin.toggle.onHover.background = toggleOnTexture;
		InGameMenuSkin.toggle.onActive.background = toggleOnTexture;

		// Moves the label text past the box and centres a box smaller than the text. For a font
		// size of 72 and the 64 set: left padding is 70, top padding is -(8)/2 = -4, and top
		// margin is 20 + 4 = 24.
		InGameMenuSkin.toggle.padding.left = toggleSize + 6;
		InGameMenuSkin.toggle.padding.top = -(InGameMenuSkin.toggle.fontSize - toggleSize) / 2;
		InGameMenuSkin.toggle.margin.top = 20 + (InGameMenuSkin.toggle.fontSize - toggleSize) / 2;
		InGameMenuSkin.toggle.border.left = toggleSize;
		InGameMenuSkin.toggle.border.top = toggleSize;
		InGameMenuSkin.toggle.fixedWidth = toggleSize;
		InGameMenuSkin.toggle.fixedHeight = toggleSize;

	}
	
	void OnGUI()
  {
		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began) {
			}
		}
		
		GUI.skin = InGameMenuSkin;
		
		// For example, a 1080-pixel-wide screen with wProportion 80 gives a window 864 wide at x =
		// 108, centred horizontally. The height is centred the same way.
		int wWidth = Screen.width * wProportion / 100;
		int wHeight = Screen.height * hProportion / 100;
		
		int wWidthMide = (Screen.width - wWidth) / 2;
		int wHeightMide = (Screen.height - wHeight) / 2;
		
		Rect wRect = new Rect(wWidthMide, wHeightMide, wWidth, wHeight);
		
		// Each screen reuses window ID 0, and only one branch runs per frame, so only one menu
		// window exists at a time.
		if (menu.Equals ("Main")) {
			GUILayout.Window(0, wRect, drawMainMenu, string.Empty);
		} else if (menu.Equals ("Options")) {
			GUILayout.Window (0, wRect, drawOptionsMenu, string.Empty);
		} else if (menu.Equals ("About")) {
			GUILayout.Window (0, wRect, drawAboutMenu , string.Empty);
		} else if (menu.Equals ("Achievements")) {
			GUILayout.Window (0, wRect, drawAchievementsMenu , string.Empty);
		}else if (menu.Equals ("Help")) {
			GUILayout.Window (0, wRect, drawHelpMenu , string.Empty);
		} else if (menu.Equals ("Ranking")) {
			GUILayout.Window (0, wRect, drawRankingMenu , string.Empty);
		} else if (menu.Equals ("Change my nick")) {
			GUILayout.Window (0, wRect, drawChangeNickMenu , string.Empty);
		} else if (menu.Equals ("GameMode")) {
			GUILayout.Window (0, wRect, drawGameModeMenu , string.Empty);
		} else if (menu.Equals ("AventureLauncher")) {
			GUILayout.Window (0, wRect, drawAventureLauncherMenu,string.Empty);
		} else if (menu.Equals ("SelectLevel")) {
			GUILayout.Window (0, wRect, drawSelectLevelMenu,string.Empty);
		}
	}
	
	// Update is called once per frame
	void Update()
  {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape on any of these sub-screens returns to Main. Leaving Help also hides its
			// overlay texture, which drawHelpMenu would otherwise keep active.
			if (menu.Equals ("Options") || menu.Equals ("About") || menu.Equals ("Achievements")
          || menu.Equals("Help") || menu.Equals ("Ranking") || menu.Equals ("GameMode"))
      {
        if (menu.Equals("Help")) helpTexture.gameObject.SetActive(false);
				menu = "Main";
			} else if (menu.Equals ("Change my nick"))
      {
				// The nick screen is only opened from Ranking, so Escape returns there.
				menu = "Ranking";
			} else if (menu.Equals ("Main")) {
				Application.Quit();
			}
		}
		
		// A touch only closes help after a frame with no touches has been seen. A touch that began
		// on the Help button therefore does not close it at once.
		if ( menu.Equals("Help") && Input.touchCount == 0 ) {
			helpStable = true;
		} else if( helpStable && menu.Equals("Help") && Input.touchCount > 0 ) {
			helpTexture.gameObject.SetActive(false);
			menu = "Main";
			helpStable = false;
		}
		
		// Shows the current touch count on screen every frame.
		chivatex.text = "input: " + Input.touchCount;
	}
	
	// ===========================================================
	// Google Play Games
	// ===========================================================
	void connectGooglePlayGames() {
		GooglePlayGames.PlayGamesPlatform googlePlayGameInstance = GooglePlayGames.PlayGamesPlatform.Instance;
		// The result arrives later in gpgAuthenticateCallback. This call only starts sign-in.
		googlePlayGameInstance.Authenticate(googlePlayGameInstance.localUser, gpgAuthenticateCallback);
	}
	
	void disconnectGooglePlayGames() {
    GooglePlayGames.PlayGamesPlatform googlePlayGameInstance = GooglePlayGames.PlayGamesPlatform.Instance;
		googlePlayGameInstance.SignOut();
		// Clearing the flag stops Awake from signing in automatically on the next launch.
		PlayerPrefs.SetInt("GPGAuthenticated", 0);
	}
	
	void gpgAuthenticateCallback(bool success) {
		// Se ha conectado o ha intentado conectar y el usuario ha fallado
		if (success) {
			// Stores the sign-in for Awake, then pushes the stored Tubes score and local
			// achievements to the service.
			PlayerPrefs.SetInt("GPGAuthenticated", 1);
			
			// Something to show
			AchievementManager.sendGPGRecord(PlayerPrefs.GetInt("Tubes", 0));
			AchievementManager.syncAchievementsWithGPG();
		}
	}

	// ===========================================================
	// Menus
	// ===========================================================
	
	void drawMainMenu(int windowID)
  {
		GUILayout.BeginVertical();
		
		GUI.skin = StartMenuTitleSkin;
		GUILayout.Label("3D Bird");
		GUI.skin = InGameMenuSkin;
		
		if(GUILayout.Button("Start Game"))
    {
			menu = "GameMode";
		}
	
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Options")) {
			menu = "Options";
		}
		
		if (GUILayout.Button("About"))
    {
			menu = "About";
		}

		if (GUILayout.Button("Help"))
    {
			menu = "Help";
		}

		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Achievements"))
    {
			menu = "Achievements";
		}
		
		if(GUILayout.Button("Try Photon Rush"))
    {
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.BridaroStudios.PhotonRush");
            }
            else if (Application.platform == RuntimePlatform.WP8Player)
            {
                Application.OpenURL("http://windowsphone.com/s?appId=YOUR_WINDOWS_PHONE_APP_ID");
            }
            else
            {
              Application.OpenURL("http://www.cortastudios.com/#photon_rush");
            }
		}
		
		// The button text shows the stored Tubes score. Pressing it first lets the server sync if
		// needed, then starts the download for the current rankingToShow.
		if(GUILayout.Button("Ranking ("+PlayerPrefs.GetInt("Tubes", 0)+")"))
    {
			menu = "Ranking";
			syncGameWithServer();
			loadRanking();
		}
		
		if(GUILayout.Button("Exit"))
    {
			Application.Quit();
		}
		
		
		// The sign-in button exists only on Android, and its label follows the live authentication
		// state each frame.
		if(Application.platform == RuntimePlatform.Android)
		{
			
			// ================================================================
			// GooglePlayGames
			// ================================================================
			
			GooglePlayGames.PlayGamesPlatform googlePlayGameInstance = GooglePlayGames.PlayGamesPlatform.Instance;
			GUI.skin = SocialButtonsSkin;
		
			GUIContent logGameContent = new GUIContent();
			logGameContent.image = googlePlayGamesIcon;
		
			if( !googlePlayGameInstance.IsAuthenticated() ) {
				logGameContent.text = " Connect";
			
				if( GUILayout.Button(logGameContent) ) {
					connectGooglePlayGames();
				}
			
			} else {
				logGameContent.text = " Disconnect";

				if( GUILayout.Button(logGameContent) ) {
					disconnectGooglePlayGames();
				}
			}
			// Restores the default skin so the later layout code is not drawn with the social
			// style.
			GUI.skin = InGameMenuSkin;
		}
		
		
		GUILayout.EndVertical();
	}
	
	void drawGameModeMenu(int windowID)
  {
		GUILayout.BeginVertical();
		
		GUI.skin = StartMenuTitleSkin;
		GUILayout.Label("\nSelect Game Mode\n");
		GUI.skin = InGameMenuSkin;
		
		GUILayout.Label("Arcade Mode (classic)");
		if (GUILayout.Button("Play Arcade")) {
			// Arcade loads a fixed scene by name. Adventure goes through level selection first.
			Application.LoadLevel("Photon");
		}
		
		
		GUILayout.Label("Adventure Mode (new)");
		if (GUILayout.Button("Play Adventure")) {
			menu = "SelectLevel";
		}
		
		GUI.skin = BackButtonSkin;
		if(GUILayout.Button("Back")){
			menu = "Main";
		}
		
		GUILayout.EndVertical();
	}
	void drawSelectLevelMenu(int windowID)
	{
		// Resetting every frame keeps the grid with nothing selected. Any cell the player presses
		// then changes the value away from tmp.
		if(levelSelection>=0)levelSelection=-1;
		int tmp=levelSelection;
		GUILayout.BeginVertical();
		GUI.skin = StartMenuTitleSkin;
		GUILayout.Label("\nSelect Level\n");
		GUI.skin = StartMenuSelectLevelSkin;
		adventureScrollPosition = GUILayout.BeginScrollView(adventureScrollPosition);
		// Three columns. The returned index matches LevelNames order, which is also the order of
		// LevelTextures and of the unlock keys.
		levelSelection=GUILayout.SelectionGrid(levelSelection,LevelNames.ToArray(),3);
		GUILayout.EndScrollView();
		// A changed value means a cell was pressed this frame, so the launcher takes over on the
		// next frame.
		if(tmp!=levelSelection){
			menu="AventureLauncher";
			Debug.Log("Level selection: "+levelSelection);
		}
		GUI.skin = BackButtonSkin;
		if(GUILayout.Button("Back")){
			menu = "GameMode";
		}
		
		GUILayout.EndVertical();
	}
	
	void drawAventureLauncherMenu(int windowID)
	{
		// The intro texture is set again every frame while this screen shows. Both exits
		// deactivate LevelIntro, so it does not stay visible on other menus.
		LevelIntro.guiTexture.texture = LevelTextures[levelSelection];
		LevelIntro.SetActive(true);
		GUILayout.BeginVertical();
		GUI.skin = StartMenuSelectLevelTitleSkin;
		GUILayout.Label("\n");
		
		GUI.skin = BackButtonSkin;

		// The first level is always playable. Any other level is unlocked by a key named after the
		// level before it. For example, with names A, B, C and levelSelection 2, the key read is
		// "Level B unloked".
		bool isLevelUnlocked = levelSelection == 0 || PlayerPrefs.GetInt("Level " + LevelNames.ToArray()[levelSelection-1] + " unloked", 0) != 0;

		if(isLevelUnlocked){
			if(GUILayout.Button("Play " + LevelNames[levelSelection])){
				LevelIntro.SetActive(false);
				Application.LoadLevel(LevelNames[levelSelection]);
			}
		}else{
			GUILayout.Label("Level " + LevelNames[levelSelection] + " locked");
		}
		if(GUILayout.Button("Back")){
			LevelIntro.SetActive(false);
			menu = "SelectLevel";
		}

		GUILayout.EndVertical();
	}
	
	void drawOptionsMenu(int windowID)
  {
		GUILayout.BeginVertical();
		
		GUI.skin = StartMenuTitleSkin;
		GUILayout.Label("Options");
		GUI.skin = InGameMenuSkin;
		
		// Missing keys default to 1, so sound and cheep start enabled. Both toggles write to
		// PlayerPrefs on every frame this menu is drawn, not only on clicks.
		var soundsOn = (PlayerPrefs.GetInt("SoundsOn", 1) != 0);
		if (GUILayout.Toggle(soundsOn, "Play music and sounds")) {
			PlayerPrefs.SetInt("SoundsOn", 1);
			// setMute is also called every frame here, keeping the music manager in step with the
			// stored flag.
			GetComponent<StarMenuMusicManager>().setMute(false);
		} else {
			PlayerPrefs.SetInt("SoundsOn", 0);
			GetComponent<StarMenuMusicManager>().setMute(true);
		}
		
		var cheepOn = (PlayerPrefs.GetInt("CheepOn", 1) != 0);
		// The cheep toggle is shown off whenever sound is off. Its shown value is stored, so
		// opening this menu with sound off writes CheepOn 0. That value stays 0 after sound is
		// turned back on, until the player checks it again.
		if (GUILayout.Toggle(cheepOn && (PlayerPrefs.GetInt("SoundsOn", 1) != 0), "\tCheep while flying")) {
			PlayerPrefs.SetInt("CheepOn", 1);
		} else {
			PlayerPrefs.SetInt("CheepOn", 0);
		}
		
		GUI.skin = BackButtonSkin;
		if(GUILayout.Button("Back")){
			menu = "Main";
		}
		
		GUILayout.EndVertical();
	}
	
	void drawAboutMenu(int windowID)
  {
		GUILayout.BeginVertical();
		
		GUI.skin = StartMenuTitleSkin;
		GUILayout.Label("\n3D Bird\n");
		
		// ================================================================
		// INFO ABOUT
		// ================================================================
		GUI.skin = AboutMenuSkin;
		aboutScrollPosition = GUILayout.BeginScrollView(aboutScrollPosition);
		
		// The version text comes from GameConfig, so this label changes with the build without
		// edits here.
		GUILayout.Label("Version " + GameConfig.version);
		GUILayout.Label("");
		
		GUI.skin = AboutMenuSkinNegrita;
		GUILayout.Label("Bridaro Studios");
		
		GUI.skin = AboutMenuSkin;
		// Each link is drawn as a button whose press opens the target through the platform's URL
		// handler.
		if(GUILayout.Button("http://www.cortastudios.com")) {
			Application.OpenURL("http://www.cortastudios.com");
		}
		
		if(GUILayout.Button("@cortastudios")) {
			Application.OpenURL("http://twitter.com/cortastudios");
		}
		
		if(GUILayout.Button("play@cortastudios.com")) {
			Application.OpenURL("mailto:play@cortastudios.com");
		}
		
		GUILayout.Label("");
		
		GUI.skin = AboutMenuSkinNegrita;
		GUILayout.Label("Game Design and development");
		GUI.skin = AboutMenuSkin;
		GUILayout.Label("Alex Example");
		GUILayout.Label("");
		
		GUI.skin = AboutMenuSkinNegrita;
		GUILayout.Label("Aditional development");
		GUI.skin = AboutMenuSkin;
		GUILayout.Label("Sam Sample");
		GUILayout.Label("");
		
		GUI.skin = AboutMenuSkinNegrita;
		GUILayout.Label("In-game music by");
		GUI.skin = AboutMenuSkin;
		if(GUILayout.Button("musicmaker")) {
			Application.OpenURL("http://www.freesound.org/people/musicmaker/" );
		}
		
		GUI.skin = AboutMenuSkinNegrita;
		GUILayout.Label("Cheep sound by");
		GUI.skin = AboutMenuSkin;
		if(GUILayout.Button("Chirp Maker")) {
			Application.OpenURL("http://www.freesound.org/people/ChirpMaker/sounds/10001/");
		}
		
		GUI.skin = AboutMenuSkinNegrita;
		GUILayout.Label("Crash sound by");
		GUI.skin = AboutMenuSkin;
		if(GUILayout.Button("Crash-maker")) {
			Application.OpenURL("http://www.freesound.org/people/crash-maker/" );
		}
		
		GUILayout.EndScrollView();
		
		// ================================================================
		// END - INFO ABOUT
		// ================================================================
		
		GUI.skin = BackButtonSkin;
		if(GUILayout.Button("Back")){
			menu = "Main";
		}
		
		GUILayout.EndVertical();
	}
	
	void drawAchievementsMenu(int windowID)
  {
		GUILayout.BeginVertical();
		
		GUI.skin = StartMenuTitleSkin;
		GUILayout.Label("Achievements");
		
		GUI.skin = AchievementMenuSkin;
		achievementScrollPosition = GUILayout.BeginScrollView(achievementScrollPosition);
		
		// Two passes over the same list put every achieved entry above every unachieved one.
		// Within each group the manager's order is kept.
		List<Bridaro.Achievement> achievementList = AchievementManager.getAchievementList();
		
		foreach (var achievement in achievementList) {
			if (achievement.achieved) {
				drawAchievement(true, achievement.title, achievement.subtitle);
			}
		}
		
		foreach (var achievement in achievementList) {
			if (!achievement.achieved) {
				drawAchievement(false, achievement.title, achievement.subtitle);
			}
		}
		
		GUILayout.EndScrollView();
		GUI.skin = BackButtonSkin;
		if (GUILayout.Button("Back")) {
			menu = "Main";
		}
		
		GUILayout.EndVertical();
	}
	
	void drawHelpMenu(int windowID)
  {
		// Help draws no window content, only the overlay texture. Update hides it again on Escape
		// or on a touch once help is stable.
		helpTexture.gameObject.SetActive(true);
	}

	void drawRankingMenu(int windowID)
  {
		GUILayout.BeginVertical();
		
		GUI.skin = StartMenuTitleSkin;
		GUILayout.Label("Ranking");
		
		GUI.skin = RankingButtonsSkin;
		
		GUILayout.BeginHorizontal();
		
		// Only the two boards not currently shown get buttons. Each press sets the board and
		// starts its download right away.
		switch (rankingToShow)
    {
			case 0: // Daily
				if(GUILayout.Button("Weekly")) {
					rankingToShow = 1;
					loadRanking();
				}
				if(GUILayout.Button("Global")) {
					rankingToShow = 2;
					loadRanking();
				}
				break;
			case 1: // Weekly
				if(GUILayout.Button("Daily")) {
					rankingToShow = 0;
					loadRanking();
				}
				if(GUILayout.Button("Global")) {
					rankingToShow = 2;
					loadRanking();
				}
				break;
			case 2: // Global
				if(GUILayout.Button("Daily")) {
					rankingToShow = 0;
					loadRanking();
				}
				if(GUILayout.Button("Weekly")) {
					rankingToShow = 1;
					loadRanking();
				}
				break;
		}
		
		GUILayout.EndHorizontal();
		
		string showing = string.Empty;
		
		GUI.skin = InGameMenuSkin;
		switch (rankingToShow) {
			case 0:
				showing = "Daily";
				break;
			case 1:
				showing = "Weekly";
				break;
			case 2:
				showing = "Global";
				break;
		}
		
		GUILayout.Label(showing);
		
		GUI.skin = RankingScrollSkin;
		
		// The ranking list scrolls with the same position field as the achievements list, so the
		// offset carries over between the two screens.
		achievementScrollPosition = GUILayout.BeginScrollView(achievementScrollPosition);

		// State comes from the observer the facade was built with. Nothing is listed until it
		// reports DONE.
		if (RankingObserverObject.State == RankingObserver.REQUEST)
			GUILayout.Label("LOADING");
		else if(RankingObserverObject.State == RankingObserver.ERROR)
			GUILayout.Label("ERROR RETRIEVING DATA\nPlease try again later.");

		else if(RankingObserverObject.State == RankingObserver.DONE)
		{
			
			// lastPosition starts at -1 so that the first entry never gets a gap marker.
			int lastPosition = -1;
			foreach(RankingEntry rankingEntry in RankingObserverObject.ranking)
			{
				if(lastPosition == -1)
					lastPosition = rankingEntry.position;
				
				// A jump of more than one place adds a marker. For example, entries at positions
				// 1, 2, 3 and 57 show ". . ." between 3 and 57.
				if(rankingEntry.position - lastPosition > 1)
				{
					GUILayout.Label(". . .");
				}
				// The local player's row gets a new style that copies the label's background, size
				// and margin but uses meRankingColor for the text.
				if (rankingEntry.me) {
					GUIStyle myName = new GUIStyle();
					myName.normal.background = GUI.skin.GetStyle("Label").normal.background;
					myName.fontSize = GUI.skin.label.fontSize;
					myName.margin = GUI.skin.label.margin;
					myName.normal.textColor = meRankingColor;
					
					GUILayout.Label(rankingEntry.position + "\t\t" + rankingEntry.name + "\t\t" + rankingEntry.score, myName);
				}else
				{
					GUILayout.Label(rankingEntry.position + "\t\t" + rankingEntry.name + "\t\t" + rankingEntry.score);
				}
				lastPosition = rankingEntry.position;
			}
			
		}
		GUILayout.EndScrollView();
		
		GUI.skin = RankingButtonsSkin;
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Change my nick"))
			menu = "Change my nick";
		GUILayout.EndHorizontal();
		
		GUI.skin = BackButtonSkin;
		if(GUILayout.Button("Back")){
			menu = "Main";
		}
		
		GUILayout.EndVertical();
	}
	
	void drawChangeNickMenu(int windowID)
  {
		GUILayout.BeginVertical();
		
		GUI.skin = StartMenuTitleSkin;
		GUILayout.Label("Change nick");
		
		GUI.skin = InGameMenuSkin;
		// Input is capped at nickMaxCharacters, 15 by default. The draft lives in nickString until
		// OK is pressed, and Escape leaves the stored nick unchanged.
		nickString = GUILayout.TextField(nickString, nickMaxCharacters);
		
		// Blank space as a fraction of screen height. For example, 40 percent of a 1920-pixel
		// screen is 768 pixels.
		GUILayout.Space(Screen.height * (nickSpacePercent / 100f));
		
		GUI.skin = BackButtonSkin;
		if (GUILayout.Button("OK"))
    {
			// Saves the nick locally, passes it to the ranking backend, then reloads the current
			// board so the new name shows.
			PlayerPrefs.SetString("nick", nickString);
			RankingFacade.setUserName(nickString);
			loadRanking();
			menu = "Ranking";
		}
		
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Draws one row: a star box sized by AchievementStartLayaout, with the title and description
	/// stacked beside it.
	/// </summary>
	private void drawAchievement(bool achieved, string title, string description) {
		GUILayout.BeginHorizontal();
		Texture currentTexture;
		if (achieved) {
			currentTexture = star;
		} else {
			currentTexture = starbw;
		}
		
		GUILayout.Box(currentTexture, AchievementStartLayaout);
		GUILayout.BeginVertical();
		
		// The skin's label style is shared by every label drawn with this skin. The old alignment
		// is restored so later labels are not left-aligned too.
		TextAnchor anchorBackup = GUI.skin.label.alignment;
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		
		GUILayout.Label(title);
		GUILayout.Label(description);
		
		GUI.skin.label.alignment = anchorBackup;
		
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}
	
	/// <summary>
	/// Uses the same 0, 1 and 2 mapping as drawRankingMenu. Any other value downloads nothing.
	/// </summary>
	private void loadRanking()
  {
		switch(rankingToShow) {
			case 0:
				RankingFacadeObject.DownloadDailyRanking();
				break;
			case 1:
				RankingFacadeObject.DownloadWeeklyRanking();
				break;
			case 2:
				RankingFacadeObject.DownloadGlobalRanking();
				break;
		}
	}
	
	/// <summary>
	/// Tells the ranking backend about the local Tubes score and nick only when it reports itself
	/// as not synchronized.
	/// </summary>
	private void syncGameWithServer()
  {
		// If we don't have enogth data we have to resync with the server
		if (!RankingFacade.isSynchronized())
			RankingFacade.sync(PlayerPrefs.GetInt("Tubes", 0), PlayerPrefs.GetString("nick", "Player"));
	}
	
	/// <summary>
	/// Draws seven fixed name labels into whatever layout group is open when it is called.
	/// </summary>
	private void drawLabels()
  {
		GUILayout.Label("Fulanito");
		GUILayout.Label("Menganito");
		GUILayout.Label("Pepito");
		GUILayout.Label("Skywalker");
		GUILayout.Label("Ass");
		GUILayout.Label("Tio malisimo");
		GUILayout.Label("Juanito");
	}
}
