/*
 * Runs the start menu's ranking against the test server, where server.Answer posts scores for
 * other players. At start the menu sends the stored best score and nick and sets the two
 * PlayerPrefs flags that Synchronized reads. Each test waits on those flags or on the log before
 * going on, because the sync finishes after Load returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RankingTests : Game
{
	static bool Synchronized()
	{
		return PlayerPrefs.GetInt("scoreSynchronized") == 1 && PlayerPrefs.GetInt("nickSynchronized") == 1;
	}

	[Fact]
	public void TheRankingShowsTheServersRowsTheOwnRowColouredAndAGap()
	{
		// Eleven other players score 11 to 21, so P11 ranks first with 21 and the player's own
		// score of 3 ranks 12th.
		for (int i = 1; i <= 11; i++) server.Answer("/game/score/1?token=t" + i + "&name=P" + i + "&points=" + (10 + i) + "&os=ios");
		PlayerPrefs.SetInt("Tubes", 3);
		PlayerPrefs.SetString("nick", "Me");
		Load("StartMenu");
		WaitFor(Synchronized);
		Click("Ranking (3)");
		Assert.Contains("label: LOADING", Screen);
		WaitFor(() => Screen.Contains("label: . . ."));
		// The Daily label is followed by ten rows, then the gap marker, then the player's own row.
		Assert.Equal("label: Daily", Screen[Screen.IndexOf("label: . . .") - 11]);
		Assert.Equal("label: 1\t\tP11\t\t21", Screen[Screen.IndexOf("label: Daily") + 1]);
		Assert.Equal("label " + new Color(1, 0.8f, 0) + ": 12\t\tMe\t\t3", Screen[Screen.IndexOf("label: . . .") + 1]);
		// Only the player's own row is coloured (1, 0.8, 0); the label colour shared by the skin
		// stays unchanged.
		Assert.NotEqual(new Color(1, 0.8f, 0), Get<StartMenuGuiManager>("Main Camera").RankingScrollSkin.label.normal.textColor);
		foreach (string period in new[] { "Weekly", "Global" })
		{
			Click(period);
			WaitFor(() => Screen.Contains("label: " + period) && Screen.Contains("label: 1\t\tP11\t\t21"));
		}
	}

	[Fact]
	public void ChangeMyNickCutsTheNameAtFifteenStoresAndSendsIt()
	{
		PlayerPrefs.SetInt("Tubes", 3);
		Load("StartMenu");
		WaitFor(Synchronized);
		Click("Ranking (3)");
		Click("Change my nick");
		Type("A nick that is far too long");
		// The field keeps only the first 15 characters, the trailing space included.
		Assert.Contains("field: A nick that is ", Screen);
		Click("OK");
		Assert.Equal("A nick that is ", PlayerPrefs.GetString("nick"));
		WaitFor(() => Screen.Any(s => s.EndsWith("1\t\tA nick that is \t\t3")));
	}

	[Fact]
	public void AtStartTheStoredBestScoreAndNickAreSyncedAndTheFlagsStored()
	{
		PlayerPrefs.SetInt("Tubes", 7);
		Load("StartMenu");
		WaitFor(Synchronized);
		// The global ranking returned by the server must list the default name Player, with os
		// linux and 7 points.
		Assert.Contains("\"name\":\"Player\",\"os\":\"linux\",\"points\":7", server.Answer("/game/ranking/global/1?token=x"));
	}

	[Fact]
	public void WithTheServerDownTheRankingShowsTheErrorAndTheFlagsStayZero()
	{
		// A closed port makes every request fail; the log then reports both flags as 0, and they
		// read 0 even with a default of 1, which shows they were stored.
		UseServer(ClosedPort());
		PlayerPrefs.SetInt("Tubes", 7);
		Load("StartMenu");
		WaitFor(() => Logged("Actualizando la info de sincronia en PlayerPrefs; nameSync: 0 scoreSync: 0"));
		Click("Ranking (7)");
		WaitFor(() => Screen.Contains("label: ERROR RETRIEVING DATA\nPlease try again later."));
		Assert.Equal(0, PlayerPrefs.GetInt("scoreSynchronized", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("nickSynchronized", 1));
	}
}
