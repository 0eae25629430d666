using System;
using UnityEngine;

/// <summary>
/// The adventure's game-over window: Level complete after a victory, with Next level when the
/// build has a scene after this one.
/// </summary>
public class F1InGameGUIManager : InGameGUIManager
{
	protected override void drawMenu(int windowID)
	{
		F1PlayerHorizontalMovement player = GetComponent<F1PlayerHorizontalMovement>();

		GUILayout.BeginVertical();

		GUI.skin = InGameMenuTitleSkin;
		GUILayout.Label(player.GetVictory() ? "Level complete" : "Game Over");

		GUI.skin = InGameMenuTryAgainSkin;
		if (GUILayout.Button("Try again"))
		{
			player.restartGame();
			showMenu = false;
		}

		GUI.skin = InGameMenuSkin;
		int next = Array.IndexOf(ReadSceneNames.scenes, Application.loadedLevelName) + 1;
		if (player.GetVictory() && next < ReadSceneNames.scenes.Length && GUILayout.Button("Next level"))
		{
			// The start menu opens the launcher of the level after this one.
			AdventureInfo.LevelThatWantsNextToBeLaunched = Application.loadedLevelName;
			returnToMainMenu();
		}

		if (GUILayout.Button("Back to main menu"))
		{
			returnToMainMenu();
		}

		GUILayout.EndVertical();
	}
}
