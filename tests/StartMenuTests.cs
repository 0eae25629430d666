/*
 * Walks the start menu scene by clicks, key presses and touches, then checks the GUI lines in
 * Screen, the active objects, PlayerPrefs and the host's quit flag and log. Each menu is reached
 * from Main, and Escape goes back one level, quitting when pressed on Main. Some tests set
 * Application.platform or PlayerPrefs before Load, so the scene starts with those values.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class StartMenuTests : Game
{
	[Fact]
	public void MainMenuOpensEachMenuAndEscapeGoesBackThenQuits()
	{
		Load("StartMenu");
		Frames(1);
		Assert.Contains("button: Start Game", Screen);
		// Each button opens a menu whose title line is checked; Escape then returns to Main.
		foreach (var (button, title) in new[] { ("Start Game", "label: \nSelect Game Mode\n"), ("Options", "label: Options"), ("About", "label: \n3D Bird\n"), ("Achievements", "label: Achievements"), ("Ranking (0)", "label: Ranking") })
		{
			Click(button);
			Assert.Contains(title, Screen);
			Key(KeyCode.Escape);
			Frames(1);
			Assert.Contains("button: Start Game", Screen);
		}
		Click("Ranking (0)");
		Click("Change my nick");
		Assert.Contains("label: Change nick", Screen);
		// From Change nick, Escape returns to Ranking, not to Main.
		Key(KeyCode.Escape);
		Frames(1);
		Assert.Contains("label: Ranking", Screen);
		Click("Back");
		// Back from Ranking doesn't quit; Escape on Main then sets the quit flag.
		Assert.False(EngineHost.quit);
		Key(KeyCode.Escape);
		Assert.True(EngineHost.quit);
	}

	[Fact]
	public void HelpWaitsForAFrameWithoutTouchesThenClosesOnATouch()
	{
		Load("StartMenu");
		StartMenuGuiManager menu = Get<StartMenuGuiManager>("Main Camera");
		// The click on Help is queued while a touch is down; a touch only closes Help after a
		// frame has gone by.
		EngineHost.click = "Help";
		EngineHost.Touch(10, 10, 2);
		Assert.Equal("Help", menu.menu);
		Assert.True(Find("Help").activeSelf);
		Frames(1);
		// The font size follows the screen width: 800 / 30 = 26 in integer division.
		Assert.Equal(800 / 30, Get<GUIText>("HelpText").fontSize);
		EngineHost.Touch(10, 10, 1);
		Assert.Equal("Main", menu.menu);
		Assert.False(Find("Help").activeSelf);
	}

	[Fact]
	public void GameModePlaysArcadeOrOpensTheLevelGrid()
	{
		Load("StartMenu");
		Click("Start Game");
		Click("Play Adventure");
		Assert.Contains("cell: 1-9", Screen);
		Click("Back");
		Click("Play Arcade");
		Assert.Equal("Photon", Application.loadedLevelName);
	}

	[Fact]
	public void LevelLauncherShowsThePictureAndPlaysAnUnlockedLevel()
	{
		Load("StartMenu");
		Click("Start Game");
		Click("Play Adventure");
		Click("1-1");
		Assert.True(Find("LevelIntro").activeSelf);
		Assert.Equal("level 1-1", Get<GUITexture>("LevelIntro").texture.name);
		Click("Play 1-1");
		Assert.Equal("1-1", Application.loadedLevelName);
	}

	[Fact]
	public void ALevelIsLockedUntilTheOneBeforeItIsUnlocked()
	{
		Load("StartMenu");
		Click("Start Game");
		Click("Play Adventure");
		Click("1-3");
		Assert.Contains("label: Level 1-3 locked", Screen);
		Assert.DoesNotContain("button: Play 1-3", Screen);
		// Setting the unlock key of 1-2 unlocks 1-3 on the next frame.
		PlayerPrefs.SetInt("Level 1-2 unloked", 1);
		Frames(1);
		Assert.Contains("button: Play 1-3", Screen);
		Click("Back");
		Assert.False(Find("LevelIntro").activeSelf);
		Assert.Contains("cell: 1-1", Screen);
	}

	[Fact]
	public void OptionsStoreTheSoundsAndCheepAndMuteTheMusic()
	{
		Load("StartMenu");
		AudioSource music = Get<AudioSource>("Main Camera");
		Click("Options");
		Assert.Contains("toggle [x]: Play music and sounds", Screen);
		// The first toggle stores 0 for both SoundsOn and CheepOn and mutes the music; switching
		// it back on unmutes the music but leaves CheepOn at 0 until the cheep toggle, which also
		// sets SoundsOn to 1.
		Click("Play music and sounds");
		Assert.Equal(0, PlayerPrefs.GetInt("SoundsOn", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("CheepOn", 1));
		Assert.True(music.mute);
		Click("Play music and sounds");
		Assert.Equal(0, PlayerPrefs.GetInt("CheepOn", 1));
		Assert.False(music.mute);
		Click("Cheep while flying");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundsOn", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("CheepOn", 0));
		Assert.False(music.mute);
	}

	[Fact]
	public void AboutShowsTheCreditsAndOpensTheLinks()
	{
		Load("StartMenu");
		Click("About");
		Assert.Contains("label: Cheep sound by", Screen);
		Click("Chirp Maker");
		// Links open through OpenURL, which the host logs.
		Assert.True(Logged("OpenURL http://www.freesound.org/people/ChirpMaker/sounds/10001/"));
	}

	[Fact]
	public void AchievementsListTheAchievedOnesFirstWithTheStar()
	{
		PlayerPrefs.SetInt("Achievement tubes10", 1);
		Load("StartMenu");
		Click("Achievements");
		int achieved = Screen.IndexOf("label: Ten tubes"), other = Screen.IndexOf("label: First tube");
		Assert.True(achieved >= 0 && achieved < other);
		// Achieved entries come first with a star box, and the others follow with starbw.
		Assert.Equal("box: star", Screen[achieved - 1]);
		Assert.Equal("box: starbw", Screen[other - 1]);
	}

	[Fact]
	public void OnAndroidGooglePlayGamesConnectsReportsAndReconnectsAtLaunch()
	{
		Application.platform = RuntimePlatform.Android;
		PlayerPrefs.SetInt("Tubes", 12);
		PlayerPrefs.SetInt("Achievement firstTube", 1);
		Load("StartMenu");
		Frames(1);
		// Starting from a signed-out state makes Connect run the full sign-in, which stores
		// GPGAuthenticated and reports the stored score and achievements to Google Play Games.
		if (PlayGamesPlatform.Instance.IsAuthenticated()) Click("Disconnect");
		Click("Connect");
		Assert.Equal(1, PlayerPrefs.GetInt("GPGAuthenticated"));
		Assert.True(Logged("PlayGames: score 12 to tubes"));
		Assert.True(Logged("PlayGames: achievement firstTube 100%"));
		Assert.Contains("button:  Disconnect", Screen);
		// After a sign-out, reloading the scene signs in again because the stored flag is 1;
		// Disconnect clears both.
		PlayGamesPlatform.Instance.SignOut();
		Load("StartMenu");
		Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
		Click("Disconnect");
		Assert.Equal(0, PlayerPrefs.GetInt("GPGAuthenticated"));
		Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
	}

	[Fact]
	public void TheOtherGameLinkOpensThePageForThePlatform()
	{
		Application.platform = RuntimePlatform.Android;
		Load("StartMenu");
		// On Android the link opens the store page; on other platforms, from the arcade Game Over
		// menu, it opens the web page.
		Click("Try Photon Rush");
		Assert.True(Logged("OpenURL https://play.google.com/store/apps/details?id=com.BridaroStudios.PhotonRush"));
		Application.platform = RuntimePlatform.LinuxPlayer;
		Load("Photon");
		Frames(150);
		Click("Try Photon Rush");
		Assert.True(Logged("OpenURL http://www.studio-site.example/#photon_rush"));
	}

	[Fact]
	public void MenuSceneryPlaysMusicSwaysTheCameraAndRotatesTheObject()
	{
		Load("StartMenu");
		Frames(120);
		Assert.True(Get<AudioSource>("Main Camera").isPlaying);
		// After 120 frames the menu camera has swayed off zero, and the central object has turned
		// to about 60 degrees about y.
		Assert.NotEqual(new Vector3(0, 0, 0).ToString(), Find("Main Camera").transform.localEulerAngles.ToString());
		Assert.InRange(Find("Photon").transform.localEulerAngles.y, 59, 61);
	}
}
