/*
 * Tests the "Aventura" runner scene, where the arrow keys move the player between whole energy
 * levels and Space switches the lights. Steady is called right after Load in each test, so random
 * level changes don't disturb the positions and energies being checked. The tests read transforms,
 * active flags, the light colour, the camera's field of view and the GUI menu lines.
 */
using UnityEngine;
using Xunit;

public class LightRunnerTests : Game
{
	// Holds the player at its energy level: no random drift.
	static PlayerVerticalMovement Steady()
	{
		PlayerVerticalMovement levels = Get<PlayerVerticalMovement>("Player");
		levels.randomLowLimit = -1;
		levels.randomHighLimit = 2;
		return levels;
	}

	[Fact]
	public void TheRunnerRunsOverRandomSectionsTheBackgroundGrowsAndAfterAHitTryAgainRunsOn()
	{
		Load("Aventura");
		Steady();
		Frames(180);
		Transform player = Find("Player").transform, background = Find("Background").transform;
		// At speed 5 for 180 frames of 1/60 s each, that is 3 s, the player reaches x 15.
		Assert.Equal(15, player.position.x, 1);
		Assert.True(Sections().Count >= 2);
		Assert.True(background.localScale.x > 4);
		Assert.True(background.GetChild(0).position.x > player.position.x + 15);
		Key(KeyCode.Space);
		// Space followed by five Up presses runs the player into a hit within 200 frames.
		for (int i = 0; i < 5; i++) Key(KeyCode.UpArrow);
		Frames(200);
		Assert.Contains("box: Game Over", Screen);
		Assert.Contains("button: Start Menu", Screen);
		Click("Try again.");
		// Try again puts the player back near x 0 and the background scale back to 4.
		Assert.True(player.position.x < 1);
		Assert.Equal(4, background.localScale.x, 3);
		// Five Down presses keep the restarted run clear, so the speed is still 5 after 120
		// frames.
		for (int i = 0; i < 5; i++) Key(KeyCode.DownArrow);
		Frames(120);
		Assert.Equal(5, Get<PlayerHorizontalMovement>("Player").velocity);
	}

	[Fact]
	public void ArrowsMoveBetweenEnergyLevelsTheLightFollowsAndTheDarkDrifts()
	{
		Load("Aventura");
		PlayerVerticalMovement levels = Steady();
		Key(KeyCode.UpArrow);
		Frames(60);
		// One Up press raises the energy to 6, and the player's height follows to 6.
		Assert.Equal(6, levels.energy);
		Assert.Equal(6, Find("Player").transform.position.y, 1);
		Color color = Get<Light>("PlayerLight").color;
		Assert.True(color.g > 0.9f && color.r < 0.2f);
		// Eight Down presses stop at 0 and don't go below it.
		for (int i = 0; i < 8; i++) Key(KeyCode.DownArrow);
		Assert.Equal(0, levels.energy);
		levels.energy = 5;
		// Raising the low limit to 1.5 lets the drift lower the energy within 60 frames; after
		// Space the energy holds steady for the next 60 frames.
		levels.randomLowLimit = 1.5f;
		Frames(60);
		Assert.True(levels.energy < 5);
		Key(KeyCode.Space);
		int energy = levels.energy;
		Frames(60);
		Assert.Equal(energy, levels.energy);
	}

	[Fact]
	public void SpaceSwitchesTheLightsTheCameraZoomsAndTheFollowerFollows()
	{
		Load("Aventura");
		Steady();
		Frames(60);
		Camera camera = Get<Camera>("Main Camera");
		Assert.InRange(camera.fieldOfView, 59, 60);
		Key(KeyCode.Space);
		Frames(59);
		Assert.False(Find("SceneryLights").activeSelf);
		Assert.True(Find("PlayerLight").activeSelf);
		Assert.False(Find("Background").activeSelf);
		Assert.True(Find("Particles").activeSelf);
		Assert.False(Find("TopSphere").activeSelf);
		Assert.False(Find("BottomSphere").activeSelf);
		Assert.True(Get<AudioSource>("LightSound").isPlaying);
		Assert.InRange(camera.fieldOfView, 40, 41);
		// The follower runs 3 ahead of the player in x.
		Assert.Equal(Find("Player").transform.position.x + 3, Find("Follower").transform.position.x, 3);
	}
}
