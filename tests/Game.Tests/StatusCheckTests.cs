/*
 * Exercises CommonStatusCheck on the Map scene: choosing a quest, raid or vortex without enough
 * AP, soul or keys opens a recovery choice, and each outcome is checked on both DataManager and
 * the server account. Holds rewrites the account's items before login, and ChooseRouteQuest logs
 * in, opens area 1 and selects route quest 210003, which starts the check. Several tests change
 * the server account after the window is open, to cover a recovery answered as already full.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The status checks on the map: 200013/full13 has 3 AP, two stamina fruits and a full card box.
public class StatusCheckTests : GameTest
{
	private static string Scene { get { return SceneManager.GetActiveScene().name; } }
	private static string Dialog { get { return Text("Map/_nullCommonDialog/Panel_Common/_message"); } }
	private static bool Shown(string path) { return GameObject.Find(path) != null; }

	private void Holds(string id, params (int code, long num)[] items)
	{
		// Replaces the whole item array; called with no tuples it leaves the account with no
		// items.
		Account(id).player["item"] = new JsonArray(items.Select(i => (JsonNode)new JsonObject { ["item_id"] = i.code, ["cnt"] = i.num }).ToArray());
	}

	// The route quest of area 1 needs 8 AP.
	private static void ChooseRouteQuest(string id, string password)
	{
		Transfer(id, password);
		Tap("Panel_Home", "OnSelectArea", "1");
		Tap("Panel_AreaMap", "OnSelectQuest", "210003");
	}

	[Fact]
	public void ShortAPIsRecoveredByAnItemAndTheQuestGoesOn()
	{
		ChooseRouteQuest("200013", "full13");
		// At 3 AP against a cost of 8, the recovery window is up before any helper choice.
		Assert.True(GameObject.Find("Map").GetComponent<CommonStatusCheck>().IsDispWindow());
		Tap("Panel_RecoverSelect", "OnSelectItem", "Use_Stamina_01");
		Assert.Equal("體力果實已使用。", Dialog);
		// The fruit takes 3 AP to 33 on the client and the server alike, and the fruits go from 2
		// to 1.
		Assert.Equal(33, DataManager.user.player.staminaNow);
		Assert.Equal(33, (int)Account("200013").player["staminaNow"]);
		Assert.Equal(1, DataManager.user.player.GetItemNum(ItemCode.STAMINA_01));
		Tap("Panel_Common", "OnClickOK");
		Assert.True(Shown("Map/Panel_HelperSelect"));
	}

	[Fact]
	public void EachRecoverySpendsAndRestoresOnBothSides()
	{
		Holds("200013", ((int)ItemCode.CUT_STAMINA, 5));
		Account("200013").player["soulStone"] = 1;
		ChooseRouteQuest("200013", "full13");
		Assert.Equal("體力果切片 ×5", Text("Map/_nullCommonDialog/Panel_RecoverSelect/_window/Use_Stamina_03"));
		Tap("Panel_RecoverSelect", "OnSelectItem", "Use_Stamina_03");	// 5 short: one slice of 10
		// One slice of 10 takes 3 AP to 13, and the slices go from 5 to 4.
		Assert.Equal(13, (int)Account("200013").player["staminaNow"]);
		Assert.Equal(4, DataManager.user.player.GetItemNum(ItemCode.CUT_STAMINA));
		Restart();

		// Restart reset the in-game state, so AP is set back to 3 for the stone case.
		Account("200013").player["staminaNow"] = 3;
		ChooseRouteQuest("200013", "full13");
		Tap("Panel_RecoverSelect", "OnSelectItem", "Use_Stone");
		Assert.Equal("精靈石已使用。", Dialog);
		Assert.Equal(33, DataManager.user.player.staminaNow);
		// The stone brings AP to 33 and the single stone goes to 0.
		Assert.Equal(0, (int)Account("200013").player["soulStone"]);
	}

	[Fact]
	public void TheSuperFruitStartsTheFeverWithItsEffect()
	{
		Holds("200013", ((int)ItemCode.STAMINA_02, 1));
		ChooseRouteQuest("200013", "full13");
		Tap("Panel_RecoverSelect", "OnSelectItem", "Use_Stamina_02");
		Assert.Equal(FeverType.Fever, DataManager.cover.feverMode);
		// The fever mode is set, and the effect has already played by the time helper selection
		// shows.
		Assert.False(DataManager.cover.hasFeverEffect());		// the effect has played
		Assert.False(Shown("Map/_nullCommonDialog/Panel_Travel_Fever"));
		Assert.True(Shown("Map/Panel_HelperSelect"));
	}

	[Fact]
	public void WithNothingToRecoverTheShopIsOffered()
	{
		Holds("200013");
		ChooseRouteQuest("200013", "full13");
		// With no items or stones the dialog reports the shortfall and its OK button reads 購入.
		Assert.StartsWith(NGUIFontColorTag.red + "ＡＰが不足しています！", Dialog);
		Assert.Equal("購入", Text("Map/_nullCommonDialog/Panel_Common/_okLabel"));
		Tap("Panel_Common", "OnClickOK");
		Assert.True(Shown("Map/_nullCommonDialog/Null_CoinShop"));
		Tap("Null_CoinShop", "OnClickClose");
		Assert.False(Shown("Map/_nullCommonDialog/Null_CoinShop"));
		// Closing the shop also ends the status check window.
		Assert.False(GameObject.Find("Map").GetComponent<CommonStatusCheck>().IsDispWindow());
	}

	[Fact]
	public void AFullAPAnswerIsToldAndAZeroCostAlwaysPasses()
	{
		ChooseRouteQuest("200013", "full13");
		// AP is filled on the server after the window opened, so using the fruit is answered as
		// already full.
		Account("200013").player["staminaNow"] = 30;
		Tap("Panel_RecoverSelect", "OnSelectItem", "Use_Stamina_01");
		Assert.StartsWith("所有AP已回復", Text("SystemWindow/Panel_Common/_message"));
		// The refused use leaves the server's fruit count at 2.
		Assert.Equal(2, (long)Account("200013").player["item"][0]["cnt"]);
		Restart();

		// Quest 210001 passes even at 0 AP, so a zero cost always passes the check.
		Account("200003").player["staminaNow"] = 0;
		ToLandmark("200003", "map333", 1, 1);
		Tap("Panel_Town", "OnSelectQuest", "210001");
		Assert.True(Shown("Map/Panel_HelperSelect"));
	}

	[Fact]
	public void ARaidWithTooLittleSoulRecoversItThenStarts()
	{
		Transfer("200012", "raid12");
		Tap("Panel_Home", "OnSelectArea", "2");
		Tap("Panel_Raid", "OnSelectBoss", "9001");
		Tap("Panel_HelperSelect", "OnSelectHelper", "0");
		Tap("Panel_RecoverSelect", "OnSelectItem", "Use_Guts_01");
		Assert.Equal("魂力果實已被使用。", Dialog);
		// After the soul fruit the server holds powerNow 3, and OK goes straight into battle.
		Assert.Equal(3, (int)Account("200012").player["powerNow"]);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("Battle", Scene);
	}

	[Fact]
	public void TheVortexWithNoKeysRecoversOneThenOpens()
	{
		Account("200003").player["challengeKeyNow"] = 0;
		ToLandmark("200003", "map333", 1, 4);
		// With no keys and no recovery item, only a message is shown.
		Assert.Equal("挑戰之鑰不足。", Dialog);
		Tap("Panel_Common", "OnClickOK");
		Restart();

		ToLandmark("200012", "raid12", 1, 4);
		Tap("Panel_RecoverSelect", "OnSelectItem", "Use_ChallengeRecover");
		// 200012 holds a key recovery item; using it sets keys to 3 and opens the vortex.
		Assert.Equal(3, (int)Account("200012").player["challengeKeyNow"]);
		Assert.Equal("UzuHome", Scene);
	}

	[Fact]
	public void AFullKeyAnswerStillOpensTheVortex()
	{
		Account("200003").player["challengeKeyNow"] = 0;
		Holds("200003", ((int)ItemCode.UZU_CHALLENGE_RECOVER, 1));
		ToLandmark("200003", "map333", 1, 4);
		// Keys are filled on the server after the window opened; the full answer still leads on to
		// UzuHome.
		Account("200003").player["challengeKeyNow"] = 3;
		Tap("Panel_RecoverSelect", "OnSelectItem", "Use_ChallengeRecover");
		Assert.StartsWith("已經挑戰之鑰全部回復", Text("SystemWindow/Panel_Common/_message"));
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("UzuHome", Scene);
	}

	[Fact]
	public void AFullCardBoxIsSoldOrExpandedWithAStone()
	{
		ToLandmark("200013", "full13", 1, 1);
		Tap("Panel_CardNumOver", "OnClickSell");
		Assert.Equal("Sell", Scene);
		// Sell moves to the Sell scene with the character sale flagged to begin.
		Assert.True(PanelSell.isBeginCharaSell);
		Restart();

		Account("200013").player["soulStone"] = 2;
		ToLandmark("200013", "full13", 1, 1);
		Tap("Panel_CardNumOver", "OnClickExpand");
		Assert.Equal("擴大", Text("Map/_nullCommonDialog/Panel_Common/_okLabel"));
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("角色持有數可擴大到最多6張！", Dialog);
		// With 2 stones, expanding sets cardMax to 6 on the server and leaves 1 stone on the
		// client.
		Assert.Equal(6, (int)Account("200013").player["cardMax"]);
		Assert.Equal(1, DataManager.user.player.soulStone);
	}

	[Fact]
	public void ExpansionWithoutStonesOffersTheShop()
	{
		ToLandmark("200013", "full13", 1, 1);
		Tap("Panel_CardNumOver", "OnClickExpand");
		Assert.Equal("精靈石不夠。\n要購買精靈石嗎？", Dialog);
		Tap("Panel_Common", "OnClickOK");
		Assert.True(Shown("Map/_nullCommonDialog/Null_CoinShop"));
		// Without stones the dialog offers the shop, and cardMax stays 1.
		Assert.Equal(1, (int)Account("200013").player["cardMax"]);
	}
}
