/*
 * Each test signs in to a numbered account, opens the Alchemy scene, taps buttons by object and
 * method name, then checks shown texts, the active scene, saved preferences and the account the
 * test server keeps. EditData rewrites the served game data between steps, and Restart sits
 * between two runs inside one test, so a test can change the event while the screen is open or
 * across a fresh start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// 200014/alch14 has alchemy open, 5,000 gold, weapons No.2001 ×3 (and a locked one), No.2002 ×2, No.2003.
public class AlchemyTests : GameTest
{
	private static string Scene { get { return SceneManager.GetActiveScene().name; } }
	/// <summary>
	/// The message line of the common dialog inside the Alchemy scene.
	/// </summary>
	private static string Dialog { get { return Text("Alchemy/_nullCommonDialog/Panel_Common/_message"); } }
	/// <summary>
	/// GameObject.Find skips objects not active in the hierarchy, so false means either absent or
	/// hidden.
	/// </summary>
	private static bool Shown(string path) { return GameObject.Find(path) != null; }

	// visited: the first visit's explanation has been read.
	private static void Open(string id, string password, bool visited = false)
	{
		Transfer(id, password);
		// Set before Goto so the scene reads the flag on entry and skips its first-visit
		// explanation.
		if (visited) PlayerPrefs.SetInt(SeqAlchemy.FirstEnterRegistryName, 1);
		Goto("Alchemy");
	}

	// The first visit's explanation and the event's comment, to the top.
	private static void OpenToTop()
	{
		Open("200014", "alch14");
		// The explanation dialog comes first and the event character second, so the taps must be
		// in this order.
		Tap("Panel_Common", "OnClickOK");
		Tap("CharacterMessage", "OnClickClose");
	}

	private static void Pick(int id, int num)
	{
		Tap("Arcana" + id, "OnClick");
		Tap("_panelSelectWeapon", "SetSelectNum", num.ToString());
	}

	/// <summary>
	/// Three No.2001 and two No.2002 make five materials, the limit shown as "/5" on the selection
	/// panel.
	/// </summary>
	private static void ChooseFive()
	{
		Tap("_panelAlchemyTop", "OnClickMaterial");
		Pick(2001, 3);
		Pick(2002, 2);
		Tap("_panelSelectWeapon", "Execute");
	}

	[Fact]
	public void TheFirstVisitExplainsTheEventCharacterCommentsThenTheTopShows()
	{
		Open("200014", "alch14");
		Assert.Equal("來製作武器吧！", Text("Alchemy/_nullCommonDialog/Panel_Common/_title"));
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("鍊金祭開始了！\n這段期間能煉出特別的武器喔。", Text("Alchemy/_nullEventCharacter/CharacterMessage/_message"));
		Tap("CharacterMessage", "OnClickClose");
		// Eight cards: No.1001, four No.2001 counting the locked one, two No.2002 and one No.2003.
		Assert.Equal("消費金幣：1,000G　所持：5,000G　卡片：8張", Text("Alchemy/_panelAlchemyTop/_money"));

		// Reopening after both have been read shows neither the explanation nor the comment.
		Goto("Alchemy");
		Assert.False(Shown("Alchemy/_nullCommonDialog/Panel_Common"));
		Assert.False(Shown("Alchemy/_nullEventCharacter/CharacterMessage"));
	}

	[Fact]
	public void TheEventCommentShowsOnceForEachNumber()
	{
		Open("200014", "alch14", true);
		Tap("CharacterMessage", "OnClickClose");
		Goto("Alchemy");
		Assert.False(Shown("Alchemy/_nullEventCharacter/CharacterMessage"));
		Restart();

		// Raising comment_no to 2 while the saved number is 1 makes the comment show again, and
		// seeing it stores 2.
		EditData("game.json", "\"comment_no\": 1", "\"comment_no\": 2");
		PlayerPrefs.SetInt(SeqAlchemy.EventFirstEnterRegistryName, 1);
		Open("200014", "alch14", true);
		Assert.True(Shown("Alchemy/_nullEventCharacter/CharacterMessage"));
		Assert.Equal(2, PlayerPrefs.GetInt(SeqAlchemy.EventFirstEnterRegistryName));
	}

	[Fact]
	public void EachGateSendsThePlayerBackToTheMap()
	{
		// Account 200003 does not meet the opening conditions, so the dialog lists them and OK
		// returns to the map.
		Open("200003", "map333");
		Assert.StartsWith("開放『武器鍊金』之條件如下", Dialog);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("Map", Scene);
		Restart();

		EditData("game.json", "\"alchemy_disabled\": false", "\"alchemy_disabled\": true");
		Open("200014", "alch14");
		Assert.Equal("請靜待活動內容開啟。\n", Dialog);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("Map", Scene);
	}

	[Fact]
	public void MaterialsArePickedSortedAndSwitchedAndBackDropsTheChanges()
	{
		OpenToTop();
		Tap("_panelAlchemyTop", "OnClickMaterial");
		Assert.Equal("R3 No.2001 ×3", Text("_panelSelectWeapon/_list/Arcana2001/_label"));
		// Asking for 9 of No.2001 gives 3, the unlocked copies owned, so the count reads 3 of 5.
		Pick(2001, 9);
		Assert.Equal("素材 3/5", Text("_panelSelectWeapon/_selectedNum"));
		Tap("_panelSelectWeapon", "Execute");
		// With three of five chosen, Execute leaves the selection panel open.
		Assert.True(Shown("_panelSelectWeapon"));

		Tap("Panel_CommonEdge", "OnClickSwitchState");
		Assert.StartsWith("Lv", Text("_panelSelectWeapon/_list/Arcana2001/_label"));
		Tap("Panel_CommonEdge", "OnClickSort");
		Tap("_panelSelectWeapon", "OnSelectSort", "Rarity");
		// The chosen sort is stored and read back through PartyManager for the weapon evolution
		// list.
		Assert.Equal(PartyManager.SortType.Rarity, new PartyManager(false).LoadCardSortType(PartyManager.ListType.WeaponEvoList));
		Assert.False(GameObject.Find("_panelSelectWeapon").GetComponent<AlchemySelectWeapon>().IsSortFilterOpen());

		Tap("Panel_CommonEdge", "OnClickBack");
		Assert.True(Shown("_panelAlchemyTop"));
		// Back discards the picks, so the top shows no material slot.
		Assert.False(Shown("_panelAlchemyTop/_materials/Material0"));
	}

	[Fact]
	public void FusingSpendsTheMaterialsAndGoldThenGoesToTheReward()
	{
		OpenToTop();
		ChooseFive();
		// Material4 is the fifth slot; after three No.2001 it holds the second No.2002.
		Assert.Equal("R3 No.2002 ×1", Text("_panelAlchemyTop/_materials/Material4/_label"));
		Tap("_panelAlchemyTop", "OnClickExec");
		Assert.Contains("1,000G", Dialog);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("Reward", Scene);
		GameServer.Account account = Account("200014");
		// 5,000 minus the 1,000 fee gives 4,000.
		Assert.Equal(4000, (long)account.player["gold"]);
		// Of eight cards the five materials go, leaving No.1001, No.2003 and the locked No.2001,
		// and the new No.2901 makes four.
		Assert.Equal(new[] { 1001, 2003, 2001, 2901 }, account.player["card"].AsArray().Select(c => (int)c["ID"]).ToArray());
		// The picked IDs are saved so a return to Alchemy keeps them; closing the screen and
		// reopening removes the key.
		Assert.Equal("2001,2001,2001,2002,2002", PlayerPrefs.GetString("AlchemyPreSelect"));

		Goto("Alchemy");
		Assert.Equal("消費金幣：1,000G　所持：4,000G　卡片：4張", Text("Alchemy/_panelAlchemyTop/_money"));
		Assert.Equal("2001,2001,2001,2002,2002", PlayerPrefs.GetString("AlchemyPreSelect"));
		Tap("Panel_CommonEdge", "OnClickClose");
		Goto("Alchemy");
		Assert.False(PlayerPrefs.HasKey("AlchemyPreSelect"));
	}

	[Theory]
	[InlineData("\"end\": 2100000000", "\"end\": 1", "活動期間已結束。\n")]
	[InlineData("\"event_id\": 1", "\"event_id\": 2", "活動情報已更新。\n")]
	public void AStaleEventIsToldAndTheScreenOpensAgain(string from, string to, string message)
	{
		OpenToTop();
		ChooseFive();
		EditData("game.json", from, to);
		Tap("_panelAlchemyTop", "OnClickExec");
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal(message, Dialog);
		// Still eight cards: the refused fusion spent nothing.
		Assert.Equal(8, Account("200014").player["card"].AsArray().Count);
		Tap("Panel_Common", "OnClickCancel");
		Assert.Equal("Alchemy", Scene);
		Assert.True(Shown("Alchemy/_panelAlchemyTop"));

		// The refusal brought the current event: the next fusion sends it.
		ChooseFive();
		Tap("_panelAlchemyTop", "OnClickExec");
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("Reward", Scene);
	}

	[Fact]
	public void AnEventStartedSinceLoginIsToldToo()
	{
		// At login the event has not started; moving start back before Exec makes the server's
		// event differ from the one the screen holds.
		EditData("game.json", "\"start\": 0", "\"start\": 2000000000");
		Open("200014", "alch14", true);
		ChooseFive();
		EditData("game.json", "\"start\": 2000000000", "\"start\": 0");
		Tap("_panelAlchemyTop", "OnClickExec");
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("活動情報已更新。\n", Dialog);
	}

	[Fact]
	public void ACardsDetailsOpenAndClose()
	{
		OpenToTop();
		Tap("_panelAlchemyTop", "OnClickMaterial");
		Tap("Arcana2002", "OnLongPress");
		// A long press opens the card details and hides the selection panel until the details are
		// closed.
		Assert.Equal("No.2002 R3 Lv8\nHP0 ATK120 DEF110", Text("Panel_CharaInfo/_status"));
		Assert.False(Shown("_panelSelectWeapon"));
		Tap("Panel_CharaInfo/Panel_CharaInfo", "OnClickExit");
		Assert.False(Shown("Panel_CharaInfo"));
		Assert.True(Shown("_panelSelectWeapon"));
	}

	[Fact]
	public void TheCloseButtonLeavesToTheMap()
	{
		OpenToTop();
		Tap("Panel_CommonEdge", "OnClickClose");
		Assert.Equal("Map", Scene);
	}
}
