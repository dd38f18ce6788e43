/*
 * Checks that master row classes fill their fields through InitializeData, from tables served by
 * the test server and from hand-written rows. Table downloads a table with WWW, advances frames
 * until it completes, then parses it with MiniJSON into one dictionary per row.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;
using Xunit;

public class MasterRowTests : GameTest
{
	private List<Dictionary<string, object>> Table(string name)
	{
		WWW www = new WWW(server.BaseUrl + "master/" + name + ".json");
		// The WWW request finishes over several frames, so text is read only after isDone.
		FramesUntil(() => www.isDone);
		// The top level must be a JSON array; MiniJSON gives it as List<object>, and each element
		// is cast to a row dictionary.
		return ((List<object>)Json.Deserialize(www.text)).Cast<Dictionary<string, object>>().ToList();
	}

	[Fact]
	public void MasterRowsAreReadFromTheServersTables()
	{
		List<sameCharacter> same = Table("sameCharacter").Select(row => { var c = new sameCharacter(); c.InitializeData(row); return c; }).ToList();
		Assert.Equal(1001, same[2].src_cid);

		List<Dictionary<string, object>> rows = Table("charaLimitBreakParam");
		charaLimitBreakParam limit = new charaLimitBreakParam();
		limit.InitializeData(rows[0]);
		Assert.Equal(JOB_TYPE.WIZARD, limit.jobtype);
		// cid is always compared as ten slots, with unused ones holding 0.
		Assert.Equal(new[] { 1001, 1002, 0, 0, 0, 0, 0, 0, 0, 0 }, limit.cid);
		Assert.Equal(7, limit.spring);
		Assert.Equal(2, limit.GetRarityIndex());
		// 2001 matches the row's rare gacha list and 1002 does not.
		Assert.True(limit.IsMatchRareGacha(2001));
		Assert.False(limit.IsMatchRareGacha(1002));

		charaReinParam rein = new charaReinParam();
		rein.InitializeData(Table("charaReinParam")[0]);
		Assert.Equal(100, rein.exp);
		Assert.Equal(-1, rein.ring);
		Assert.Equal(2, rein.spring);
	}

	[Fact]
	public void AMissingKeyKeepsTheValueAndAnEmptyRareListAcceptsAll()
	{
		charaLimitBreakParam limit = new charaLimitBreakParam();
		limit.InitializeData((Dictionary<string, object>)Json.Deserialize("{\"id\": 3, \"rarity\": 5, \"profile\": \"p\", \"rare_gacha_cids\": [9]}"));
		// The second row has no id, so id keeps 3 from the first call; keys that are present
		// overwrite even with 0 or an empty string.
		limit.InitializeData((Dictionary<string, object>)Json.Deserialize("{\"rarity\": 0, \"profile\": \"\", \"rare_gacha_cids\": []}"));
		Assert.Equal(3, limit.id);
		Assert.Equal(0, limit.rarity);
		Assert.Equal(string.Empty, limit.profile);
		// ring is in neither row and keeps its default of -1.
		Assert.Equal(-1, limit.ring);
		// With rare_gacha_cids emptied, IsMatchRareGacha accepts any cid.
		Assert.True(limit.IsMatchRareGacha(1234));
	}
}
