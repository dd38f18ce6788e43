/*
 * Builds a small world in DataManager's statics, made of four characters, three homes, a player
 * with five cards and two party forms, and a tower form list, then checks PartyManager against it.
 * The areas covered are roster building per team set, slot queries, filtered and sorted card
 * lists, supporter gating, saved sort and filter choices, option lists, the limited-battle home
 * rule and removal of composed cards. Fill runs from the constructor, and the one test that calls
 * Restart must call it again. Each test builds its PM after any player edits it depends on.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using PM = PartyManager;

public class PartyManagerTests : GameTest
{
	/// <summary>
	/// Dion has an empty voice artist; card 4 below uses ID 5001, which has no character row here.
	/// </summary>
	private const string Charas = @"[
		{""cid"": 1001, ""name"": ""Aria"", ""home"": 1, ""voice_artist"": ""Sato"", ""illustrator"": ""Kei"", ""kizuna"": 1, ""ability"": 1},
		{""cid"": 1002, ""name"": ""Bran"", ""home"": 2, ""voice_artist"": ""Abe"", ""illustrator"": ""Kei"", ""kizuna"": 3, ""ability"": 2},
		{""cid"": 1003, ""name"": ""Cleo"", ""home"": 1, ""voice_artist"": ""Sato"", ""illustrator"": ""Mio"", ""kizuna"": 1, ""ability"": 1},
		{""cid"": 1004, ""name"": ""Dion"", ""home"": 3, ""voice_artist"": """", ""illustrator"": ""Mio"", ""kizuna"": 2, ""ability"": 2}]";
	private const string Homes = @"[{""id"": 1, ""name"": ""North""}, {""id"": 2, ""name"": ""South""}, {""id"": 3, ""name"": ""East""}]";
	/// <summary>
	/// Cards by idx: 1 is lv10 r5, 2 is lv20 r3, 3 is lv30 r7 with a badge, 4 is type 2, 5 is lv0
	/// r5 locked. Set 0 is main [1], sub [2], support [3] with hero 1004; set 1 is main [3, 2].
	/// </summary>
	private const string Player = @"{""lv"": 5, ""nowFormIdx"": 0,
		""card"": [
			{""idx"": 1, ""ID"": 1001, ""type"": 1, ""lv"": 10, ""rarity"": 5, ""hp"": 900, ""atk"": 500, ""def"": 300},
			{""idx"": 2, ""ID"": 1002, ""type"": 1, ""lv"": 20, ""rarity"": 3, ""hp"": 300, ""atk"": 800, ""def"": 200},
			{""idx"": 3, ""ID"": 1003, ""type"": 1, ""lv"": 30, ""rarity"": 7, ""hp"": 200, ""atk"": 300, ""def"": 700, ""badge"": 2},
			{""idx"": 4, ""ID"": 5001, ""type"": 2, ""lv"": 1, ""rarity"": 4},
			{""idx"": 5, ""ID"": 1004, ""type"": 1, ""lv"": 0, ""rarity"": 5, ""hp"": 100, ""atk"": 900, ""def"": 100, ""isLock"": true}],
		""forms"": [
			{""mainForm"": [1, -1, -1, -1], ""subForm"": [2, -1], ""supMainForm"": [3, -1, -1, -1], ""supSubForm"": [-1, -1], ""heroForm"": 1004},
			{""mainForm"": [3, 2, -1, -1], ""subForm"": [-1, -1], ""supMainForm"": [-1, -1, -1, -1], ""supSubForm"": [-1, -1]}]}";

	public PartyManagerTests() { Fill(); }

	private static void Fill()
	{
		foreach (Dictionary<string, object> row in (List<object>)Json.Deserialize(Charas))
		{
			charaParameter chara = new charaParameter();
			chara.InitializeData(row);
			// Keyed by cid, so a second Fill replaces rows instead of duplicating them.
			DataManager.chara.masterData[chara.cid] = chara;
		}
		foreach (Dictionary<string, object> row in (List<object>)Json.Deserialize(Homes))
		{
			HomeDesc home = new HomeDesc();
			home.InitializeData(row);
			DataManager.home.masterData.Add(home);
		}
		// PopulateObject writes only the fields present in the JSON onto the existing player
		// object.
		JsonConvert.PopulateObject(Player, DataManager.user.player);
		JsonConvert.PopulateObject(@"{""forms"": [{""mainForm"": [5, -1, -1, -1]}, {}, {}]}", DataManager.tower.player);
		// The tower deck points at form 2 while forms[0] holds card 5; the assertions below read
		// both.
		DataManager.tower.deck.towerFormIdx = 2;
	}

	/// <summary>
	/// Null becomes an empty array so an absent list compares as no cards; order is the list's own
	/// order.
	/// </summary>
	private static long[] Idx(List<MemberData> list) { return list == null ? new long[0] : list.Select(m => m._cardInfo.idx).ToArray(); }

	[Fact]
	public void RosterIsBuiltForEachTeamSet()
	{
		PM normal = new PM(false);
		// Slots holding -1 are skipped, so set 0's main party is card 1 alone.
		Assert.Equal(new long[] { 1 }, Idx(normal.GetPartyMember(0)));
		Assert.Equal(new long[] { 2 }, Idx(normal.GetSubMember(0)));
		Assert.Equal(1004, normal.GetHeroicMember(0)._cardInfo.ID);
		Assert.Equal(new long[] { 3, 2 }, Idx(normal.GetPartyMember(1)));
		Assert.Equal(5, normal.GetTotalCardNum());
		// Card 4 has type 2 and is held as an SP member.
		Assert.Equal(PM.CharacterType.SP, normal.GetMainMemberDataFromIndex(4)._type);
		// A slot holding 0 places no card, not the slot before it again.
		DataManager.user.player.forms[1].mainForm = new long[] { 3, 0, -1, -1 };
		Assert.Equal(new long[] { 3 }, Idx(new PM(false).GetPartyMember(1)));

		// The tower roster reads DataManager.tower instead of the player's forms, and card 4 is
		// not found in it.
		PM tower = new PM(PM.PartyType.Tower);
		Assert.Equal(2, tower.TowerPartyIdx);
		Assert.Equal(new long[] { 5 }, Idx(tower.GetPartyMember(0)));
		Assert.Null(tower.GetMainMemberDataFromIndex(4));
	}

	[Fact]
	public void PartyQueriesGiveSlotArraysAndCounts()
	{
		PM pm = new PM(false);
		Assert.Equal(new long[] { 1, -1, -1, -1 }, pm.GetMainMemberArray(0));
		Assert.Equal(new long[] { 2, -1 }, pm.GetSubMemberArray(0));
		Assert.Equal(new long[] { 3, -1, -1, -1 }, pm.GetSupMainMemberArray(0));
		// Counts skip -1 slots: set 1 has 2 main and 0 sub, and GetSubMember gives null when there
		// are none.
		Assert.Equal(2, pm.GetPartyMemberNum(1));
		Assert.Equal(0, pm.GetSubMemberNum(1));
		Assert.Null(pm.GetSubMember(1));
		Assert.Equal(0, pm.MainPartyIdx);
		Assert.Equal(-1, pm.UzuPartyIdx);
	}

	[Fact]
	public void CardListsAreFilteredAndSortedPerScreen()
	{
		PM pm = new PM(false);
		List<int> rare = new List<int> { (int)PM.FilterType.R5, (int)PM.FilterType.R7 };
		// R5 or R7 keeps cards 1, 3 and 5; level descending gives 30, 10, 0, so the order is 3, 1,
		// 5.
		Assert.Equal(new long[] { 3, 1, 5 }, Idx(pm.GetAllCards(PM.SortType.Level, PM.SortOrder.Descending, PM.FilterCategoryType.Filter_Normal, rare, null, null)));
		// Rarity ascending puts card 2 (r3) first and card 3 (r7) last; card 4 does not appear in
		// the compose base list.
		Assert.Equal(new long[] { 2, 1, 5, 3 }, Idx(pm.GetComposeBaseList(PM.ListType.CharaComposeBase, PM.SortType.Rarity, PM.SortOrder.Ascending, PM.FilterCategoryType.Filter_Normal, new List<int>(), null, null)));
		List<int> none = new List<int>();
		// ATK descending gives 900, 800, 500 for cards 5, 2, 1; card 3 is absent from this list.
		Assert.Equal(new long[] { 5, 2, 1 }, Idx(pm.GetWeaponSkinBaseList(PM.ListType.WeaponSkinBase, PM.SortType.ATK, PM.SortOrder.Descending, PM.FilterCategoryType.Filter_Normal, none, null, null)));
		// The caller's empty filter list is not filled in by the call.
		Assert.Empty(none);
		// The set's own members come first on the party screen.
		Assert.Equal(new long[] { 2, 3, 5, 1 }, Idx(pm.GetPartySelectMember(PM.ListType.PartySelect, 1, PM.SortType.Level, PM.SortOrder.Ascending, PM.FilterCategoryType.Filter_Normal, null, null, null)));
		// Only card 2 is R3, and the result is null, not an empty list, when nothing remains.
		Assert.Null(pm.GetOtherMember(PM.ListType.PartySelect, 0, PM.SortType.Level, PM.SortOrder.Ascending, PM.FilterCategoryType.Filter_Normal, new List<int> { (int)PM.FilterType.R3 }, null, null));
	}

	[Fact]
	public void FilterGroupsCombineAsAndWithinGroupAsOr()
	{
		PM pm = new PM(false);
		List<MemberData> Get(PM.FilterCategoryType cat, List<int> f, List<int> home, List<int> abi) =>
			pm.GetAllCards(PM.SortType.Acquired, PM.SortOrder.Ascending, cat, f, home, abi);
		// R5 and NO_BADGE belong to different groups and must both hold: card 3 has a badge, cards
		// 2 and 4 fail the rarity, which leaves 1 and 5.
		Assert.Equal(new long[] { 1, 5 }, Idx(Get(PM.FilterCategoryType.Filter_Normal, new List<int> { (int)PM.FilterType.R5, (int)PM.FilterType.NO_BADGE }, null, null)));
		// Home 1 is Aria and Cleo, which are cards 1 and 3.
		Assert.Equal(new long[] { 1, 3 }, Idx(Get(PM.FilterCategoryType.Filter_Normal, new List<int>(), new List<int> { 1 }, null)));
		// Card 3 has home 1 but is r7, so only card 1 survives all three groups.
		Assert.Equal(new long[] { 1 }, Idx(Get(PM.FilterCategoryType.Filter_Normal, new List<int> { (int)PM.FilterType.R5 }, new List<int> { 1 }, new List<int> { (int)ABILITY_TYPE.LowHP })));
		// The support group is not a card-list filter.
		Assert.Equal(5, Get(PM.FilterCategoryType.Filter_Normal, new List<int> { (int)PM.FilterType.HP }, null, null).Count);
		// Voice filter 0 selects the first name of the sorted voice list, Abe, who voices only
		// card 2.
		Assert.Equal(new long[] { 2 }, Idx(Get(PM.FilterCategoryType.Filter_Voice, new List<int> { 0 }, null, null)));
		// Index 1 of the sorted illustrator list is Mio, who drew cards 3 and 5.
		Assert.Equal(new long[] { 3, 5 }, Idx(Get(PM.FilterCategoryType.Filter_Illust, new List<int> { 1 }, null, null)));

		// The union filter is saved statically and then used by passing Filter_Union with no
		// explicit lists.
		PM.SaveCardFilterUnion(PM.FilterCategoryType.Filter_Union, new AbilityFilterInfo(PM.ListType.PartySelect, false) { abilities = { (int)ABILITY_TYPE.FullHP } });
		Assert.Equal(new long[] { 2, 5 }, Idx(pm.GetPartySelectMember(PM.ListType.PartySelect, 0, PM.SortType.Acquired, PM.SortOrder.Ascending, PM.FilterCategoryType.Filter_Union, null, null, null)));
	}

	[Fact]
	public void SupporterListIsGatedAndPutsTooLowCardsLast()
	{
		// With no map areas the supporter feature is closed; an enabled sea1 area opens it when
		// the call passes true.
		Assert.False(PM.IsSupporterSkillOpen());
		DataManager.map.areas = new[] { new daAreaInfo { areaId = (int)MasterDataTable.Asset.MapAreaId.sea1, enable = true } };
		Assert.True(PM.IsSupporterSkillOpen(true));
		foreach (CardInfo c in DataManager.user.player.card) c.lv = 0;
		// When passed true, the check also looks at card levels: with every card at 0 it closes
		// again.
		Assert.False(PM.IsSupporterSkillOpen(true));
		DataManager.map.areas[0].isCapped = true;
		DataManager.user.player.lv = 20;
		// A capped area with player level 20 opens it without the argument.
		Assert.True(PM.IsSupporterSkillOpen());
		DataManager.user.player.card[0].lv = 10;

		PM pm = new PM(false);
		// Only card 1 has a level now, so the level-0 cards follow it; card 4 is not in the
		// supporter list.
		Assert.Equal(new long[] { 1, 5, 3, 2 }, Idx(pm.GetSupporterList(PM.SortType.Level, PM.SortOrder.Descending, null, null, 0)));
		// Unlike the card lists, the supporter list is narrowed by the HP filter, to card 1.
		Assert.Equal(new long[] { 1 }, Idx(pm.GetSupporterList(PM.SortType.Level, PM.SortOrder.Descending, new List<int> { (int)PM.FilterType.HP }, null, 0)));
		Assert.Equal(new long[] { 1, 5, 3 }, Idx(pm.GetSupporterList(PM.SortType.Level, PM.SortOrder.Descending, new List<int> { (int)PM.FilterType.R7, (int)PM.FilterType.R5 }, null, 0)));
		Assert.Equal(new long[] { 2 }, Idx(pm.GetSupporterList(PM.SortType.Level, PM.SortOrder.Descending, null, new List<int> { (int)skillParameter.eSkillFilterType.Heal }, 0)));
	}

	[Fact]
	public void SortAndFilterChoicesAreSavedAndLoadedInANewInstance()
	{
		PM pm = new PM(false);
		pm.SaveCardSortType(PM.ListType.SellChara, PM.SortType.HP);
		pm.SaveCardSortOrder(PM.ListType.SellChara, PM.SortOrder.Ascending);
		pm.SaveCardFilterList(PM.ListType.SellChara, PM.FilterCategoryType.Filter_Normal, new List<int> { (int)PM.FilterType.R3 }, new List<int> { 2 }, new List<int> { (int)ABILITY_TYPE.FullHP });
		pm.SaveCardFilterList(PM.ListType.ArcanaList, PM.FilterCategoryType.Filter_Illust, new List<string> { "Mio" });
		pm.SaveCardFilterList(PM.ListType.KizunaSelect, PM.FilterCategoryType.Filter_Normal, new List<int>(), new List<int> { 3 }, null);
		// Saved explicitly so the prefs survive the restart below.
		PlayerPrefs.Save();

		// A restart: the statics and the unsaved prefs are gone.
		Restart();
		// Restart cleared the statics, so the world is rebuilt before loading.
		Fill();
		PM loaded = new PM(false);
		// Reads every saved choice at once, before the individual Load calls below.
		loaded.LoadAllSortFilterData();
		Assert.Equal(PM.SortType.HP, loaded.LoadCardSortType(PM.ListType.SellChara));
		Assert.Equal(PM.SortOrder.Ascending, loaded.LoadCardSortOrder(PM.ListType.SellChara));
		Assert.Equal(new[] { (int)PM.FilterType.R3 }, loaded.LoadCardFilterList(PM.ListType.SellChara));
		Assert.Equal(new[] { 2 }, loaded.LoadCardFilterHomeList(PM.ListType.SellChara));
		Assert.Equal(new[] { (int)ABILITY_TYPE.FullHP }, loaded.LoadCardFilterAbilityList(PM.ListType.SellChara));
		// The illustrator saved by name comes back as index 1, its place in the sorted list Kei,
		// Mio.
		Assert.Equal(new[] { 1 }, loaded.LoadCardFilterList(PM.ListType.ArcanaList));
		// Nothing was saved for ArcanaList homes, so the list loads empty.
		Assert.Empty(loaded.LoadCardFilterHomeList(PM.ListType.ArcanaList));
		Assert.Equal(new[] { 3 }, loaded.LoadCardFilterKizunaAbi(PM.ListType.KizunaSelect));
	}

	[Fact]
	public void FilterOptionListsComeFromTheCharacters()
	{
		PM pm = new PM(false);
		List<MemberData> all = pm.GetAllCards(PM.SortType.Acquired, PM.SortOrder.Ascending, PM.FilterCategoryType.Filter_Normal, null, null, null);
		// Dion's empty voice artist is left out, and repeated names appear once, sorted.
		pm.CreateVoiceActorList(ref all);
		pm.CreateGraphicDesignerList(ref all);
		pm.CreateCharaHomeList(ref all);
		Assert.Equal(new[] { "Abe", "Sato" }, pm.GetVoiceActorList());
		Assert.Equal(new[] { "Kei", "Mio" }, pm.GetGraphicDesignerList());
		// Homes keep the master order, not alphabetical order.
		Assert.Equal(new[] { "North", "South", "East" }, pm.GetCharaHomeList());
		Assert.Equal(3, pm.CharaHomeNum());
	}

	[Fact]
	public void LimitedBattleHomelandRuleAndWarning()
	{
		LimitBattleParam over = new LimitBattleParam { home = new[] { 1, 2 }, compare = LimitParamType.over, border = 3 };
		// over counts members whose home is in the list and needs at least border: 1, 1, 2 gives
		// 3, which passes, while 1, 2 gives 2, which fails.
		Assert.True(PM.CheckLimitBattleHomeCompare(over, new[] { 1, 1, 3, 2 }));
		Assert.False(PM.CheckLimitBattleHomeCompare(over, new[] { 1, 3, 3, 2 }));
		LimitBattleParam under = new LimitBattleParam { home = new[] { 3 }, compare = LimitParamType.under, border = 1 };
		// under needs at most border: one home-3 member passes and two fail.
		Assert.True(PM.CheckLimitBattleHomeCompare(under, new[] { 3, 1 }));
		Assert.False(PM.CheckLimitBattleHomeCompare(under, new[] { 3, 3 }));
		// An empty home list never passes.
		Assert.False(PM.CheckLimitBattleHomeCompare(new LimitBattleParam { home = new int[0], compare = LimitParamType.over, border = 1 }, new[] { 1 }));

		PM.SetLimitBattleWarningText(new[] { new LimitBattleData { category = LimitBattleType.home, param = over } }, out string title, out string warning);
		// The title names each listed home by its master name, followed by the border count.
		Assert.Equal("【North】【South】的人數\n合計需要3人", title);
		PM.SetLimitBattleWarningText(new LimitBattleData[0], out title, out warning);
		// With no rules, title and warning come out the same.
		Assert.Equal(warning, title);
	}

	[Fact]
	public void ComposedCardsLeaveTheRoster()
	{
		PM pm = new PM(false);
		// Card 4 is deleted from the player data first, and RemoveComposedCards then drops it from
		// the roster, leaving 4.
		DataManager.user.player.card = DataManager.user.player.card.Where(c => c.idx != 4).ToArray();
		pm.RemoveComposedCards(PM.ComposeType.Resource);
		Assert.Null(pm.GetMainMemberDataFromIndex(4));
		Assert.Equal(4, pm.GetTotalCardNum());
	}
}
