/*
 * Drives the arcade scene "Photon" through key presses, touches and frames, then checks physics,
 * tilt, audio, GUI text, the light energy, the stored score and what is sent to the server. Body
 * and Chirping look their objects up on every call, so they stay valid after a reload or a Try
 * again. The sound test sets its preference before Load, and the godMode test sets the flag before
 * any frame runs. The score test waits on the host log, which is written from other threads, so
 * every read of it takes its lock.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArcadeTests : Game
{
	/// <summary>
	/// Looked up anew on every access, so it follows scene reloads.
	/// </summary>
	static Rigidbody Body { get { return Find("Player").rigidbody; } }

	static bool Chirping()
	{
		// True while any AudioSource on the side camera plays, which is how the flap chirp is
		// detected.
		return Find("SideCamera").GetComponents<AudioSource>().Any(a => a.isPlaying);
	}

	[Fact]
	public void SpaceFlapsChirpsAndTiltsAndGravityPulls()
	{
		Load("Photon");
		Frames(1);
		Key(KeyCode.Space);
		Assert.InRange(Body.velocity.y, 4.5f, 5);
		Assert.True(Chirping());
		Frames(10);
		Assert.InRange(Find("Player").transform.localEulerAngles.z, 1, 90);
		Assert.True(Find("Player").transform.position.y > 10);
		Frames(60);
		// After 60 more frames gravity has turned the climb into a fall, and the downward tilt
		// reads 270 to 359 because localEulerAngles reports angles from 0 to 360.
		Assert.True(Body.velocity.y < 0);
		Assert.InRange(Find("Player").transform.localEulerAngles.z, 270, 359);
		Get<FPlayerVerticalMovement>("Player").lookToWhereIGo = true;
		Frames(1);
		// Both rotations are compared by their printed form; with lookToWhereIGo the player faces
		// along its fall, straight down.
		Assert.Equal(Quaternion.LookRotation(new Vector3(0, -1, 0)).ToString(), Find("Player").transform.rotation.ToString());
	}

	[Fact]
	public void ATouchFlapsAndSoundsOffKeepTheBirdAndTheCrashQuiet()
	{
		// Sounds are switched off before the scene loads, so neither the chirp, nor the crash
		// sound, nor the music plays.
		PlayerPrefs.SetInt("SoundsOn", 0);
		Load("Photon");
		Frames(1);
		EngineHost.Touch(600, 300, 1);
		Assert.InRange(Body.velocity.y, 4.5f, 5);
		Assert.False(Chirping());
		Frames(150);
		Assert.False(Get<AudioSource>("CrashSound").isPlaying);
		Assert.False(Get<AudioSource>("Main Camera").isPlaying);
	}

	[Fact]
	public void SectionsSpawnAheadTheDistanceCountsTubesAndTheSpeedGrows()
	{
		Load("Photon");
		Fly(600);
		var sections = Sections();
		Assert.True(sections.Count >= 5);
		for (int i = 1; i < sections.Count; i++)
			Assert.Equal(sections[i - 1].transform.position.x + 10, sections[i].transform.position.x, 3);
		float x = Find("Player").transform.position.x;
		// Distance shown in tubes, for example at x = 41.6: (int)((41.6 - 10 + 5 - 1.6) / 10) =
		// (int)3.5 = 3.
		Assert.Equal(((int)((x - 10 + 5 - 1.6f) / 10)).ToString(), Get<GUIText>("DistanceText").text);
		// The horizontal speed starts at 5, as the Try again test shows, and has grown past 5.4.
		Assert.True(Get<FPlayerHorizontalMovement>("Player").velocity > 5.4f);
		Assert.False(Find("Blood").activeSelf);
	}

	[Fact]
	public void HoldingTheLightDrainsEnergyAndTheBatteryFollows()
	{
		Load("Photon");
		Frames(1);
		Key(KeyCode.Space, 90);
		Assert.False(Find("PlayerLights").activeSelf);
		Assert.True(Find("Background").activeSelf);
		Assert.True(Get<Light>("SceneryLights").intensity > 0.5f);
		FLightChanger light = Get<FLightChanger>("Player");
		// From 1000, 90 held frames leave about 700, so energy falls by about 300 per 90 frames;
		// the 60 touch frames below then take about 200 more, and 160 held frames use up the rest,
		// ending between -3.4 and 0.
		Assert.InRange(light.lightEnergy, 699, 701);
		Assert.Equal("Light Energy: " + (int)light.lightEnergy, Get<GUIText>("EnergyText").text);
		// Battery bars are shown or hidden by their z: with 700 left, bar 3 sits at 1 and bar 4 at
		// -1.
		Assert.Equal(1, Find("BatteryBar3").transform.position.z);
		Assert.Equal(-1, Find("BatteryBar4").transform.position.z);
		Color color = Get<GUITexture>("Battery").color;
		// With the energy still high, the battery is tinted blue.
		Assert.True(color.b > 0.9f && color.r < 0.1f);
		EngineHost.Touch(700, 300, 2);
		// A touch at x 700 turns the player lights on, and a touch at x 100 over 60 frames drains
		// energy just as holding Space does.
		Assert.True(Find("PlayerLights").activeSelf);
		EngineHost.Touch(100, 300, 60);
		Assert.InRange(light.lightEnergy, 502, 505);
		Key(KeyCode.Space, 160);
		Assert.True(Find("PlayerLights").activeSelf);
		Assert.InRange(light.lightEnergy, -3.4f, 0);
		Assert.Equal(-1, Find("BatteryBar1").transform.position.z);
	}

	[Fact]
	public void ACrashStopsTheRunAndTheGameOverMenuRestartsOrLeaves()
	{
		Load("Photon");
		// Holding Space for 150 frames flies the player into the course: the crash sets the
		// horizontal speed to 0, plays the crash sound, shows the blood and opens the Game Over
		// menu with a best score of 0.
		Key(KeyCode.Space, 150);
		FLightChanger light = Get<FLightChanger>("Player");
		Assert.True(light.lightEnergy < 600);
		Assert.Equal(0, Get<FPlayerHorizontalMovement>("Player").velocity);
		Assert.True(Get<AudioSource>("CrashSound").isPlaying);
		Assert.False(Chirping());
		Assert.True(Find("Blood").activeSelf);
		Assert.Contains("label: Game Over", Screen);
		Assert.Contains("label: Best Score: 0", Screen);
		Click("Try again");
		// Try again resets the speed to 5, the height to about 10 and the energy to 1000, and
		// hides the blood.
		Assert.Equal(5, Get<FPlayerHorizontalMovement>("Player").velocity, 1);
		Assert.False(Find("Blood").activeSelf);
		Assert.InRange(Find("Player").transform.position.y, 9.9f, 10.1f);
		Assert.Equal(1000, light.lightEnergy);
		Frames(150);
		// After the run has ended, Escape leaves for the start menu.
		Key(KeyCode.Escape);
		Assert.Equal("StartMenu", Application.loadedLevelName);
	}

	[Fact]
	public void GodModeIgnoresHitsOnlyBeforeX100()
	{
		Load("Photon");
		Get<FPlayerHorizontalMovement>("Player").godMode = true;
		Frames(150);
		Assert.True(Get<FPlayerHorizontalMovement>("Player").velocity > 0);
		// At x 101 a collider still stops the player, even with godMode on.
		GameObject wall = new GameObject("Wall");
		wall.AddComponent<Collider>();
		wall.transform.position = new Vector3(101, 20, 0);
		Find("Player").transform.position = new Vector3(101, 20, 0);
		Frames(2);
		Assert.Equal(0, Get<FPlayerHorizontalMovement>("Player").velocity);
	}

	[Fact]
	public void ABetterRunIsStoredSentAndItsAchievementsPopUpOneAtATime()
	{
		Load("Photon");
		Fly(400);
		Assert.Equal("First tube", Get<GUIText>("AchievementTitleText").text);
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement firstTube"));
		Frames(300);
		int tubes = int.Parse(Get<GUIText>("DistanceText").text);
		Assert.True(tubes >= 1);
		Assert.Equal(tubes, PlayerPrefs.GetInt("Tubes"));
		Assert.Contains("label: Best Score: " + tubes, Screen);
		// The score request must carry the tube count stored in PlayerPrefs as points; after it,
		// the server's reply with status 0 has to appear in the log.
		WaitFor(() => { lock (EngineHost.log) return EngineHost.log.Exists(l => l.Contains("/game/score/1?") && l.Contains("&points=" + tubes + "&")); });
		WaitFor(() => Logged("Devuelto por el servidor {\"status\":0}"));
		Click("Back to main menu");
		Click("Achievements");
		// In the achievements list, the first tube title directly follows its star box.
		Assert.Equal("label: First tube", Screen[Screen.IndexOf("box: star") + 1]);
	}

	[Fact]
	public void EscapePausesEveryPausableAndResumeGoesOnWithTheSavedVelocity()
	{
		Load("Photon");
		Frames(10);
		Vector3 velocity = Body.velocity;
		// Escape pauses the game: the particles pause, and the player's position stays the same
		// over 30 frames.
		Key(KeyCode.Escape);
		Frames(1);
		Assert.Contains("label: Pause", Screen);
		Assert.True(Get<ParticleSystem>("Particles").isPaused);
		Vector3 at = Find("Player").transform.position;
		Frames(30);
		Assert.Equal(at.ToString(), Find("Player").transform.position.ToString());
		Click("Resume");
		Assert.DoesNotContain("label: Pause", Screen);
		Assert.True(Find("Player").transform.position.x > at.x);
		// Resume restores the saved velocity, and two 1/60 s steps of gravity at 9.8 then act on
		// it: 2 × 9.8 / 60 ≈ 0.327 less upward speed.
		Assert.Equal(velocity.y - 2 * 9.8f / 60, Body.velocity.y, 2);
		Frames(150);
		// Once the run has ended in Game Over, pause() shows no pause label.
		Get<InGameStatus>("InGameStatus").pause();
		Frames(1);
		Assert.DoesNotContain("label: Pause", Screen);
		Assert.Contains("label: Game Over", Screen);
	}

	[Fact]
	public void TheCameraZoomsWithTheLightAndTheMusicStarts()
	{
		Load("Photon");
		Frames(60);
		Transform camera = Find("Main Camera").transform;
		Assert.True(Get<AudioSource>("Main Camera").isPlaying);
		// Without the light, the field of view sits near 40 and the camera keeps the player's
		// height; with Space held for 60 frames it widens to near 60 and the camera sits at y 2.5.
		Assert.InRange(camera.camera.fieldOfView, 40, 41);
		Assert.Equal(Find("Player").transform.position.y, camera.position.y, 3);
		Key(KeyCode.Space, 60);
		Assert.InRange(camera.camera.fieldOfView, 59, 60);
		Assert.Equal(2.5f, camera.position.y);
		// With zoomMode off, the camera sits 5 ahead of the player in x.
		Get<FMainCameraFollower>("Main Camera").zoomMode = false;
		Frames(1);
		Assert.Equal(Find("Player").transform.position.x + 5, camera.position.x, 3);
	}
}
