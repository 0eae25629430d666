/*
 * Turns the run updates it is given into achievements and a best score. An unlock is written to
 * PlayerPrefs, shown through the InGameGUIManager on the same object and, when Google Play Games
 * is signed in, reported there. The achievement list is rebuilt from PlayerPrefs on every read, so
 * PlayerPrefs is the only record of what is unlocked. A run ends on the first non-moving update
 * after a moving one, and restart clears that state without ending the run.
 */
using System.Collections.Generic;
using Bridaro;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Unlocks the achievements while the player flies, and keeps the best score when a run ends.
/// Achievements are stored in PlayerPrefs as "Achievement " + id = 1.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	private const string leaderboard = "tubes";

	// The tubes to fly through in one run for the first three achievements of the list.
	private static readonly int[] tubeGoals = { 1, 10, 50 };
	/// <summary>
	/// The tube goals are indexes 0 to 2 of getAchievementList, and these are indexes 3 and 4, so
	/// reordering that list changes what each unlock call grants.
	/// </summary>
	private const int lightsOut = 3;
	private const int powerUp = 4;

	private bool running;

	public static List<Achievement> getAchievementList()
	{
		List<Achievement> list = new List<Achievement>
		{
			new Achievement("firstTube", "First tube", "Fly through your first tube"),
			new Achievement("tubes10", "Ten tubes", "Fly through 10 tubes in one flight"),
			new Achievement("tubes50", "Fifty tubes", "Fly through 50 tubes in one flight"),
			new Achievement("lightsOut", "Lights out", "Use up all the light energy"),
			new Achievement("powerUp", "Recharged", "Pick a power-up")
		};
		foreach (Achievement achievement in list)
		{
			achievement.achieved = PlayerPrefs.GetInt("Achievement " + achievement.id, 0) != 0;
		}
		return list;
	}

	public void updateHorizontalMovement(bool moving, float x, float velocity, int tubes, bool victory)
	{
		if (moving)
		{
			running = true;
			// Every goal reached is tried on each moving update; 12 tubes, for example, tries
			// indexes 0 and 1. unlock returns at once for achievements already unlocked.
			for (int i = 0; i < tubeGoals.Length; i++)
			{
				if (tubes >= tubeGoals[i])
				{
					unlock(i);
				}
			}
		}
		else if (running)
		{
			// The first stopped frame ends the run.
			running = false;
			endRun(tubes, victory);
		}
	}

	protected virtual void endRun(int tubes, bool victory)
	{
		// Only a strictly better score is stored and sent; a tie with the stored best sends
		// nothing.
		if (tubes > PlayerPrefs.GetInt("Tubes", 0))
		{
			PlayerPrefs.SetInt("Tubes", tubes);
			if (GameConfig.useRankingSystem)
			{
				RankingFacade.sendScore(tubes, PlayerPrefs.GetString("nick", "Player"));
			}
			sendGPGRecord(tubes);
		}
	}

	public void updateEnergy(float energy)
	{
		if (energy <= 0)
		{
			unlock(lightsOut);
		}
	}

	public void updateEnergyPowerUpPicked()
	{
		unlock(powerUp);
	}

	public void restart()
	{
		running = false;
	}

	private void unlock(int index)
	{
		// The list is rebuilt from PlayerPrefs here, so the achieved flag is always the stored
		// one.
		Achievement achievement = getAchievementList()[index];
		if (achievement.achieved)
		{
			return;
		}
		achievement.achieved = true;
		PlayerPrefs.SetInt("Achievement " + achievement.id, 1);
		// Needs an InGameGUIManager on the same GameObject to show the popup.
		GetComponent<InGameGUIManager>().showAchievement(achievement);
		if (isGPGConnected())
		{
			PlayGamesPlatform.Instance.ReportProgress(achievement.id, 100.0, delegate(bool success) {});
		}
	}

	private static bool isGPGConnected()
	{
		return PlayGamesPlatform.Instance != null && PlayGamesPlatform.Instance.IsAuthenticated();
	}

	public static void sendGPGRecord(int score)
	{
		if (isGPGConnected())
		{
			PlayGamesPlatform.Instance.ReportScore(score, leaderboard, delegate(bool success) {});
		}
	}

	/// <summary>
	/// Reports again every achievement already stored, such as ones unlocked while signed out.
	/// </summary>
	public static void syncAchievementsWithGPG()
	{
		if (isGPGConnected())
		{
			foreach (Achievement achievement in getAchievementList())
			{
				if (achievement.achieved)
				{
					PlayGamesPlatform.Instance.ReportProgress(achievement.id, 100.0, delegate(bool success) {});
				}
			}
		}
	}
}
