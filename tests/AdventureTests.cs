/*
 * Plays the adventure level scenes end to end through the Game helpers: each test loads a level,
 * runs frames or flight, then reads the player's victory flag, the spawned section objects, the
 * GUI lines in Screen and PlayerPrefs. Some tests overwrite the player's public course settings
 * (obstacle counts and special pieces) right after Load, before any frame runs, so that the course
 * built is short or shaped for the check.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdventureTests : Game
{
	/// <summary>
	/// Looked up anew on each access, so it always refers to the player of the scene loaded last.
	/// </summary>
	static F1PlayerHorizontalMovement Player { get { return Get<F1PlayerHorizontalMovement>("Player"); } }

	[Fact]
	public void TheCourseHasItsIntroItsSpecialsAndFlipsAfterTheInvertingPieceUpToTheNest()
	{
		Load("1-4");
		Fly(1200);
		Assert.True(Player.GetVictory());
		// The first section is skipped; the seven that remain are two intro pieces, then the
		// specials and other pieces, and the nest alone at index 6.
		var sections = Sections().Skip(1).ToList();
		Assert.Equal(new[] { "Nest(Clone)" }, sections.Skip(6).Select(s => s.name));
		Assert.All(sections.Take(2), s => Assert.Contains(s.name, new[] { "TubeSection(Clone)", "HighTubeSection(Clone)" }));
		Assert.Single(sections, s => s.name == "NarrowSection(Clone)");
		int inverting = sections.FindIndex(s => s.name == "InvertingSection(Clone)");
		// Each section's first child sits at height 0 up to and including the inverting piece and
		// at 20 after it, to three decimals.
		for (int i = 0; i < sections.Count; i++)
			Assert.Equal(i > inverting ? 20 : 0, sections[i].transform.GetChild(0).position.y, 3);
	}

	[Fact]
	public void APlayerWhoStopsFlappingAfterTheInvertingPieceCrashesBelowTheCourse()
	{
		Load("1-4");
		// Slowly through a tube and the inverting piece, then over the nest, turned over: no tube below.
		Player.numObstacles = 2;
		Player.numObstaclesIntro = 1;
		Player.specialObstaclesDescription = new[] { 2 };
		Player.velocity = 2;
		Transform player = Find("Player").transform;
		// Flies one step at a time until the player passes x 25.5; the 900-step cap fails the test
		// rather than looping on if the player crashes first.
		for (int i = 0; player.position.x < 25.5f; i++)
		{
			Assert.True(i < 900, "crashed before the nest");
			Fly(1);
		}
		// With no more flapping, the 300 frames leave time to fall below the turned-over course.
		Frames(300);
		Assert.False(Player.GetVictory());
		Assert.Contains("label: Game Over", Screen);
	}

	[Fact]
	public void FlapsStopAtTheSpeedCapAndAboveTheCeilingAndThePlayerTilts()
	{
		Load("1-1");
		Frames(1);
		Rigidbody body = Find("Player").rigidbody;
		Key(KeyCode.Space);
		// A flap gives an upward speed between 4.5 and 4.9; at a speed of 7 a further flap must
		// not add more, and at height 19.5 a flap leaves the speed between -0.2 and 0.
		Assert.InRange(body.velocity.y, 4.5f, 4.9f);
		Frames(5);
		Assert.InRange(Find("Player").transform.localEulerAngles.z, 1, 90);
		body.velocity = new Vector3(0, 7, 0);
		Key(KeyCode.Space);
		Assert.True(body.velocity.y < 7);
		Find("Player").transform.position = new Vector3(5, 19.5f, 0);
		Key(KeyCode.Space);
		Assert.InRange(body.velocity.y, -0.2f, 0);
		// With lookToWhereIGo on, the Model child turns about y within 30 frames.
		Get<F1PlayerVerticalMovement>("Player").lookToWhereIGo = true;
		Frames(30);
		Assert.NotEqual(0, Find("Model").transform.rotation.eulerAngles.y);
	}

	[Fact]
	public void AVictoryUnlocksTheNextLevelAndNextLevelOpensItsLauncher()
	{
		Load("1-1");
		Fly(900);
		Assert.Contains("label: Level complete", Screen);
		// Winning stores 1 under the level's unlock key.
		Assert.Equal(1, PlayerPrefs.GetInt("Level 1-1 unloked"));
		Click("Next level");
		Assert.Equal("StartMenu", Application.loadedLevelName);
		Assert.Contains("button: Play 1-2", Screen);
		Assert.Equal("level 1-2", Get<GUITexture>("LevelIntro").texture.name);
	}

	[Fact]
	public void ACrashGivesGameOverAndTryAgainBuildsANewCourse()
	{
		Load("1-2");
		Frames(200);
		Assert.Contains("label: Game Over", Screen);
		Assert.DoesNotContain("button: Next level", Screen);
		// A crash leaves the level's unlock key at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Level 1-2 unloked"));
		Click("Try again");
		// Try again rebuilds the course from the start section, with at most one more section
		// spawned at first.
		Assert.Equal("StartSection(Clone)", Sections()[0].name);
		Assert.True(Sections().Count <= 2);
		Fly(900);
		Assert.True(Player.GetVictory());
		Click("Back to main menu");
		Assert.Equal("StartMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheLastLevelOffersNoNextLevel()
	{
		Load("1-9");
		// One piece, counted as intro, and no specials keep the last level short enough to win in
		// 600 steps.
		Player.numObstacles = Player.numObstaclesIntro = 1;
		Player.specialObstaclesDescription = new int[0];
		Fly(600);
		Assert.Contains("label: Level complete", Screen);
		Assert.DoesNotContain("button: Next level", Screen);
	}
}
