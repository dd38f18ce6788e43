/*
 * Drives the Map scene end to end: each test prepares accounts through Account or Played, logs in
 * from the title, taps panel handlers by name, and reads labels and panel visibility by scene
 * path. The login notice in Panel_Common is checked for the main, side, chain and event cases, and
 * closing it decides whether the town stays open or the area map takes focus. Later tests cover
 * area and landmark entry, raids, helpers, the AP check, treasures and the LastFrom prefs. Restart
 * returns to the title between phases, so account edits are made before the Login that should see
 * them.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests : GameTest
{
	// A prepared account logged in from the title: the map opens.
	private static void Login(string id, string password)
	{
		// Transfer does the title login; this assertion makes a test fail right here if the login
		// did not land on the Map scene.
		Transfer(id, password);
		Assert.Equal("Map", Scene);
	}

	/// <summary>
	/// Replaces the whole quest record, so it must run before Login. For example, Played("200004",
	/// 210002, 210001) gives cleared [210001] and last_played 210002.
	/// </summary>
	private void Played(string id, int lastPlayed, params int[] cleared)
	{
		Account(id).quest = new JsonObject { ["cleared"] = new JsonArray(cleared.Select(c => (JsonNode)c).ToArray()), ["last_played"] = lastPlayed };
	}

	private static string Scene { get { return SceneManager.GetActiveScene().name; } }
	private static string Notice { get { return Text("Map/Panel_Common/_message"); } }
	/// <summary>
	/// GameObject.Find returns only active objects, so a panel that has been deactivated counts as
	/// not shown.
	/// </summary>
	private static bool Shown(string path) { return GameObject.Find(path) != null; }

	[Fact]
	public void MainNoticeInTheSameAreaFocusesTheNextLandmark()
	{
		Login("200004", "main44");
		Assert.Equal("起始之村", Text("Map/Panel_Town/_townName"));
		Assert.StartsWith("下一個任務在其他場所發生了！", Notice);
		// For the main notice, OK closes the town and moves to the area map focused on the next
		// landmark.
		Tap("Panel_Common", "OnClickOK");
		Assert.False(Shown("Map/Panel_Town"));
		Assert.Equal("河畔小鎮", Text("Map/Panel_AreaMap/_focus"));
		// The map's x position is part of the check, so the scroll to the focused landmark is
		// tested as well as the label.
		Assert.Equal(-200f, GameObject.Find("Map/Panel_AreaMap/_map").transform.localPosition.x);
	}

	[Theory]
	[InlineData("200005", "main55", "『灰岩峽谷』")]
	[InlineData("200006", "main66", "下一章依玩家等級")]
	[InlineData("200007", "main77", "下一章預計在近期推出")]	// unopened and above the level: the release comes first
	[InlineData("200008", "main88", "第1部的主要任務到此為止")]
	public void MainNoticeForEachCase(string id, string password, string text)
	{
		Login(id, password);
		Assert.Contains(text, Notice);
		Tap("Panel_Common", "OnClickOK");
		// Whichever notice appears, OK removes the common panel.
		Assert.False(Shown("Map/Panel_Common"));
	}

	[Fact]
	public void MainNoticeRulesForTheSamePlaceAndARouteQuest()
	{
		// With 210002 last played but not cleared, this login shows no notice at all.
		Played("200004", 210002, 210001);
		Login("200004", "main44");
		Assert.False(Shown("Map/Panel_Common"));
		// Restart so that the second Login reads the rewritten quest record.
		Restart();

		// Once 210002 is cleared as well, the notice returns and its OK focuses the next main
		// landmark.
		Played("200004", 210002, 210001, 210002);
		Login("200004", "main44");
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("山丘要塞", Text("Map/Panel_AreaMap/_focus"));
	}

	[Fact]
	public void BackFromARouteQuestTheNoticeLeavesTheEndTownForTheAreaMap()
	{
		Login("200003", "map333");
		Tap("Panel_Home", "OnSelectArea", "1");
		Tap("Panel_AreaMap", "OnSelectQuest", "210003");
		Tap("Panel_HelperSelect", "OnSelectHelper", "0");
		// Coming back from the route quest, the Map opens on the town the route ends in.
		Goto("Map");
		Assert.Equal("山丘要塞", Text("Map/Panel_Town/_townName"));
		Tap("Panel_Common", "OnClickOK");
		Assert.False(Shown("Map/Panel_Town"));
		Assert.Equal("起始之村", Text("Map/Panel_AreaMap/_focus"));	// the next main quest, 210001
	}

	[Fact]
	public void ALaterReturnToTheMapOpensWhereItWasLeftWithNoNotice()
	{
		Login("200005", "main55");
		Tap("Panel_Common", "OnClickOK");
		// The two exits climb from the area back to the world map, so area 2 becomes the place
		// left before the scene change.
		Tap("Map", "OnClickExit");
		Tap("Map", "OnClickExit");
		Tap("Panel_Home", "OnSelectArea", "2");
		Goto("Option");
		Goto("Map");
		// Returning from Option restores area 2 and does not repeat the login notice.
		Assert.False(Shown("Map/Panel_Common"));
		Assert.Equal("灰岩峽谷", Text("Map/Panel_AreaMap/_areaName"));
	}

	[Fact]
	public void AnAreaAboveThePlayersLevelOrNotYetOpenIsNotEntered()
	{
		Login("200003", "map333");
		// Area 3 has no entry in the world map list, and selecting 3 or 5 opens nothing; area 2
		// does open.
		Assert.False(Shown("Map/Panel_Home/_areaList/Area3"));
		Tap("Panel_Home", "OnSelectArea", "3");
		Tap("Panel_Home", "OnSelectArea", "5");
		Assert.False(Shown("Map/Panel_AreaMap"));
		Tap("Panel_Home", "OnSelectArea", "2");
		Assert.True(Shown("Map/Panel_AreaMap"));
	}

	[Fact]
	public void SideNoticeNamesTheNextAreaAndPlace()
	{
		Login("200009", "side99");
		Assert.Contains("下一個外傳", Notice);
		Assert.Contains("灰岩峽谷", Notice);
		Assert.Contains("礦山之町", Notice);
	}

	[Fact]
	public void ChainNoticeNamesTheNextPlace()
	{
		Login("200010", "chain10");
		// The whole message is compared, so the newline and the red tags around the place name are
		// part of the format.
		Assert.Equal("下一個連鎖故事在\n" + NGUIFontColorTag.red + "山丘要塞" + NGUIFontColorTag.end + "發生了！", Notice);
		Tap("Panel_Common", "OnClickOK");
		// Unlike the main notice, OK on the chain notice leaves the town panel open.
		Assert.True(Shown("Map/Panel_Town"));
	}

	[Fact]
	public void EventNoticeFocusesTheNextEventPlaceUnlessOneIsInTheSamePlace()
	{
		Login("200011", "event11");
		Assert.StartsWith("任務在其他場所發生了！", Notice);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("河畔小鎮", Text("Map/Panel_AreaMap/_focus"));
		Restart();

		// With 180001 as last played and nothing cleared, the next event place counts as the same
		// place and no notice is shown.
		Played("200011", 180001);
		Login("200011", "event11");
		Assert.False(Shown("Map/Panel_Common"));
	}

	[Fact]
	public void WorldMapOpensAnAreaTheBannerThePresentsAndTheDrama()
	{
		Login("200003", "map333");
		Assert.Equal("灰岩峽谷", Text("Map/Panel_Home/_areaList/Area2"));
		Tap("Panel_Home", "OnSelectArea", "2");
		Assert.Equal("灰岩峽谷", Text("Map/Panel_AreaMap/_areaName"));
		Assert.False(Shown("Map/Panel_Home"));
		// Escape closes the area map back to Panel_Home before the banner is tried.
		Engine.PressKey(KeyCode.Escape);
		Settle();
		Tap("Panel_Home", "OnSelectBanner");
		Assert.Equal("河畔小鎮", Text("Map/Panel_Town/_townName"));

		// The present and drama buttons each leave the Map scene, so each gets a fresh login.
		Restart();
		Login("200003", "map333");
		Tap("Panel_Home", "OnSelectPresent");
		Assert.Equal("Present", Scene);
		Restart();
		Login("200003", "map333");
		Tap("Panel_Home", "OnSelectCoverDrama");
		Assert.Equal("Event", Scene);
	}

	[Fact]
	public void APendingRaidBossIsChosenThenAHelperAndTheRaidStarts()
	{
		// Soul is set before login so the raid run is not held up by a recovery window.
		Account("200012").player["powerNow"] = 5;
		Login("200012", "raid12");
		Tap("Panel_Home", "OnSelectArea", "1");
		Assert.Equal("暗黑巨龍 Lv40", Text("Map/Panel_Raid/_bossList/Boss9001"));
		Engine.PressKey(KeyCode.Escape);
		Settle();
		Tap("Panel_Raid", "OnSelectBoss", "9001");
		Assert.False(Shown("Map/Panel_Raid"));
		Assert.Equal("艾莉絲 Lv50", Text("Map/Panel_HelperSelect/_helperList/Helper0"));
		Tap("Panel_HelperSelect", "OnSelectHelper", "0");
		Assert.Equal("Battle", Scene);
		// After the raid starts, the client data holds the chosen boss and goRaidArea is reset to
		// 0.
		Assert.Equal(9001, DataManager.clientData.lastPlayedRaidInfo.boss_id);
		Assert.Equal(0, DataManager.clientData.goRaidArea);
	}

	[Fact]
	public void ALandmarkOpensItsTownAndAQuestEntersWithAHelper()
	{
		// Area 1, landmark 2; the pref key takes the area number and stores the landmark.
		ToLandmark("200003", "map333", 1, 2);
		Assert.Equal("河畔小鎮", Text("Map/Panel_Town/_townName"));
		Assert.Equal(2, PlayerPrefs.GetInt("LastFrom1"));
		Engine.PressKey(KeyCode.Escape);
		Settle();
		Assert.False(Shown("Map/Panel_Town"));
		Tap("Panel_AreaMap", "OnSelectLandmark", "2");

		Tap("Panel_Town", "OnSelectQuest", "210002");
		Assert.Equal("旅人 Lv20", Text("Map/Panel_HelperSelect/_helperList/Helper1"));
		Tap("Panel_HelperSelect", "OnSelectHelper", "1");
		Assert.Equal("Battle", Scene);
		Assert.Equal("旅人", DataManager.battle.selectedHelper.name);
		// 15 AP at half rate is 7.5, cut down to 7, so 30 AP becomes 23 on the server.
		Assert.Equal(30 - 7, (int)Account("200003").player["staminaNow"]);	// 15 AP at half rate, cut down
		Assert.Equal(210002, (int)Account("200003").quest["last_played"]);
	}

	[Fact]
	public void AFullCardBoxWarnsAndShortAPAsksForAnItem()
	{
		// A full card box stops entry at the landmark itself: the warning shows and the town does
		// not open.
		ToLandmark("200013", "full13", 1, 1);
		Assert.Contains("角色持有數已達上限", Text("Map/_nullCommonDialog/Panel_CardNumOver/_message"));
		Assert.False(Shown("Map/Panel_Town"));
		Tap("Panel_CardNumOver", "OnClickCancel");

		Tap("Panel_AreaMap", "OnSelectQuest", "210003");
		// After cancel, the route quest with too little AP opens the recovery choice instead of
		// helper selection.
		Assert.Equal("體力果實 ×2", Text("Map/_nullCommonDialog/Panel_RecoverSelect/_window/Use_Stamina_01"));
		Assert.False(Shown("Map/Panel_HelperSelect"));
	}

	[Fact]
	public void TheAPCheckTakesTheCampaignRateCutDown()
	{
		// 7 AP is exactly the cut-down cost, 7.5 floored to 7, so the check passes; at 6 it fails.
		Account("200003").player["staminaNow"] = 7;
		ToLandmark("200003", "map333", 1, 2);
		Tap("Panel_Town", "OnSelectQuest", "210002");
		Assert.True(Shown("Map/Panel_HelperSelect"));
		Restart();

		Account("200003").player["staminaNow"] = 6;
		ToLandmark("200003", "map333", 1, 2);
		Tap("Panel_Town", "OnSelectQuest", "210002");
		Assert.False(Shown("Map/Panel_HelperSelect"));
		Assert.StartsWith(NGUIFontColorTag.red + "ＡＰ", Text("Map/_nullCommonDialog/Panel_Common/_message"));
	}

	[Fact]
	public void ATreasureAndARouteRewardAreReceivedOnce()
	{
		Login("200003", "map333");
		Tap("Panel_Home", "OnSelectArea", "1");
		Tap("Panel_AreaMap", "OnSelectTreasure", "2");
		// The treasure pays out at once; the route reward is credited only after its notice is
		// closed with OK.
		Assert.Equal("打開了寶箱！\n體力果實 ×2", Notice);
		Assert.Equal(2, DataManager.user.player.GetItemNum(ItemCode.STAMINA_01));
		Assert.False(Shown("Map/Panel_AreaMap/_map/Treasure2"));
		Tap("Panel_Common", "OnClickOK");
		Tap("Panel_AreaMap", "OnSelectReward", "3");
		Assert.Equal("獲得了路線獎勵！\n體力果切片 ×3", Notice);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal(3, DataManager.user.player.GetItemNum(ItemCode.CUT_STAMINA));
		Restart();

		Login("200003", "map333");
		Tap("Panel_Home", "OnSelectArea", "1");
		// After a restart neither marker is shown again, so each is received once.
		Assert.False(Shown("Map/Panel_AreaMap/_map/Treasure2"));
		Assert.False(Shown("Map/Panel_AreaMap/_map/Reward3"));
	}

	[Fact]
	public void LastFromIsNotSavedForARaidOrVortexTown()
	{
		// Landmark 1 of area 2 for this account is a raid town: it opens, but no LastFrom2 is
		// written.
		ToLandmark("200012", "raid12", 2, 1);
		Assert.True(Shown("Map/Panel_Town"));
		Assert.False(PlayerPrefs.HasKey("LastFrom2"));
		Restart();

		// Landmark 4 of area 1 leads to the UzuHome scene and likewise leaves no LastFrom1.
		ToLandmark("200003", "map333", 1, 4);
		Assert.Equal("UzuHome", Scene);
		Assert.False(PlayerPrefs.HasKey("LastFrom1"));
	}

	[Fact]
	public void ATutorialQuestBeforeTheRecruitStepGoesWithoutAHelper()
	{
		// The tutorial step is set before login, so the map tutorial overlay is up when the quest
		// is chosen.
		Account("200001").player["tutorial"] = (int)TutorialManager.TutorialStep.MainQuest_1_1;
		Login("200001", "quest2");
		Assert.True(Shown("Map/_mapTutorial"));
		Tap("Panel_Town", "OnSelectQuest", "210001");
		Assert.False(Shown("Map/_mapTutorial"));
		Assert.Equal("Event", Scene);
		// At this step the quest goes to the Event scene with no helper selected.
		Assert.Null(DataManager.battle.selectedHelper);
	}
}
