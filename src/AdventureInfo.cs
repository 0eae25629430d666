using System;

/// <summary>
/// Carries the adventure level that asks for the next one back to the start menu.
/// </summary>
public static class AdventureInfo
{
	public static string LevelThatWantsNextToBeLaunched = String.Empty;
}
