/*
 * Exercises helpers called directly, without a scene: query building, readable platform names,
 * parsing of ranking JSON, the obstacle shuffle bag and adding InputData. The last test loads the
 * start menu only to reach its UnityThreadEventManager, which calls every IUpdatable added to it
 * once per frame.
 */
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class PublicCallTests : Game
{
	[Fact]
	public void QueryStringsLeaveNullsOutAndEscape()
	{
		var query = new Dictionary<string, string> { { "token", "a b" }, { "mode", null }, { "stage", "" }, { "name", "Ann&Bo=1" } };
		// A null value drops its pair, an empty value keeps "stage=", and spaces, & and = are
		// percent-escaped.
		Assert.Equal("token=a%20b&stage=&name=Ann%26Bo%3D1", RankingFacade.buildQueryString(query));
	}

	[Fact]
	public void PlatformCodesHaveReadableNames()
	{
		var expected = new Dictionary<RuntimePlatform, string> { { RuntimePlatform.Android, "Android" }, { RuntimePlatform.MetroPlayerX64, "Windows 8 Modern" }, { RuntimePlatform.OSXWebPlayer, "Web Player" }, { RuntimePlatform.LinuxPlayer, "Linux" } };
		foreach (var pair in expected)
		{
			Application.platform = pair.Key;
			// The platform code is read from Application.platform, so each setting maps to its
			// name; an unknown code reads as Undefined.
			Assert.Equal(pair.Value, RankingFacade.getPlatformReadableString(RankingFacade.getCurrentPlatformCode()));
		}
		Assert.Equal("Undefined", RankingFacade.getPlatformReadableString("amiga"));
	}

	[Fact]
	public void RankingJsonArraysReadInOrderAndMissingEntriesReadEmpty()
	{
		JSONArray rows = JSON.Parse("{\"ranking\":[{\"position\":1,\"name\":\"A\"},{\"position\":4}]}")["ranking"].AsArray;
		Assert.Equal(new[] { 1, 4 }, rows.Cast<JSONNode>().Select(n => n["position"].AsInt));
		// Indexing past the end of a JSONArray gives an entry whose AsInt is 0, and parsing an
		// empty string gives null.
		Assert.Equal(0, rows[5]["position"].AsInt);
		Assert.Null(JSON.Parse(""));
		Assert.Equal("[ \"A\", \"B\" ]", JSON.Parse("[\"A\",\"B\"]").ToString());
	}

	[Fact]
	public void TheShuffleBagGivesTheIntroFirstThenTheRestWithTheSpecialsNegated()
	{
		var normal = new List<GameObject> { null, null, null };
		// Eight pieces, three of them intro, with specials 1 and 2: the first three are normal
		// piece numbers from 1 to 3, and the specials come later as -1 and -2.
		var bag = new ObstacleShuffleBag(normal, new List<GameObject>(), 8, 3, new[] { 1, 2 });
		var pieces = new List<int>();
		while (bag.HasNext()) pieces.Add(bag.Next());
		Assert.Equal(8, pieces.Count);
		Assert.All(pieces.Take(3), p => Assert.InRange(p, 1, 3));
		Assert.Equal(new[] { -2, -1 }, pieces.Skip(3).Where(p => p < 0).OrderBy(p => p));
		// A count of two with one intro piece and two specials still yields three pieces.
		var shortBag = new ObstacleShuffleBag(normal, new List<GameObject>(), 2, 1, new[] { 1, 2 });
		int count = 0;
		for (; shortBag.HasNext(); shortBag.Next()) count++;
		Assert.Equal(3, count);
	}

	[Fact]
	public void InputDataAddsWithOr()
	{
		InputData sum = new InputData(true, false, false) + new InputData(false, false, true);
		Assert.True(sum.light && !sum.up && sum.down);
	}

	/// <summary>
	/// Counts how often the manager calls update.
	/// </summary>
	class Counter : IUpdatable
	{
		public int count;
		public void update() { count++; }
	}

	[Fact]
	public void UpdatablesAreUpdatedEachFrameUntilRemoved()
	{
		Load("StartMenu");
		var manager = Get<UnityThreadEventManager>("Main Camera");
		var counter = new Counter();
		manager.AddUpdatable(counter);
		Frames(3);
		manager.RemoveUpdatable(counter);
		Frames(2);
		// Three frames while added give three calls; the two frames after removal add none.
		Assert.Equal(3, counter.count);
	}
}
