/*
 * Checks the screenshot tool and the on-screen debug overlays. The screenshot test runs with a new
 * temporary folder as the current directory, which finally restores and deletes so no files are
 * left for other tests.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ToolsTests : Game
{
	[Fact]
	public void KWritesTheFirstFreeScreenshotNumberAtSuperSize()
	{
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		string before = Environment.CurrentDirectory;
		Environment.CurrentDirectory = folder;
		try
		{
			// Because screenshot1.png already exists, two K presses write numbers 2 and 3; with
			// superSize 2, an 800x600 screen is captured at 1600x1200.
			File.WriteAllText("screenshot1.png", "");
			Load("StartMenu");
			Get<HiResScreenShots>("Main Camera").superSize = 2;
			Key(KeyCode.K);
			Key(KeyCode.K);
			Assert.True(File.Exists("screenshot2.png") && File.Exists("screenshot3.png"));
			Assert.True(Logged("CaptureScreenshot screenshot3.png 1600x1200"));
		}
		finally
		{
			Environment.CurrentDirectory = before;
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void TheOverlaysCountFingersShowTheAxisAndTheLoadedSceneAndSizeThePopUp()
	{
		Load("1-1");
		Frames(3);
		Assert.Equal("Loaded: False", Get<GUIText>("LoadedText").text);
		Assert.False(Find("KeyboardHelper").activeSelf);
		Assert.Equal(1.5f, Find("AchievementPopup").transform.position.y, 3);
		// Popup font sizes are the width divided by 28 and by 30: 800 / 28 = 28 and 800 / 30 = 26.
		Assert.Equal(800 / 28, Get<GUIText>("AchievementTitleText").fontSize);
		Assert.Equal(800 / 30, Get<GUIText>("AchievementDescriptionText").fontSize);
		Load("Photon");
		EngineHost.Touch(100, 100, 1);
		// The fingers count reads 1 after the first touch call and 0 after the second.
		Assert.Equal("Fingers 1", Get<GUIText>("FingersText").text);
		EngineHost.Touch(100, 100, 2);
		Assert.Equal("Fingers 0", Get<GUIText>("FingersText").text);
		Key(KeyCode.UpArrow, 30);
		Assert.Equal("1  -  1", Get<GUIText>("AxesText").text);
		Assert.Equal("Loaded: True", Get<GUIText>("LoadedText").text);
	}
}
