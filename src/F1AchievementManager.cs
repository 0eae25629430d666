using UnityEngine;

/// <summary>
/// The adventure's achievements; a victory also unlocks the level after this one.
/// </summary>
public class F1AchievementManager : AchievementManager
{
	protected override void endRun(int tubes, bool victory)
	{
		base.endRun(tubes, victory);
		if (victory)
		{
			// The start menu reads this key, spelling kept, to open the next level.
			PlayerPrefs.SetInt("Level " + Application.loadedLevelName + " unloked", 1);
		}
	}
}
