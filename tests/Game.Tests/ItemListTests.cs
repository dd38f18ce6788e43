/*
 * Checks the option screen's item list for the prepared account 200016: which rows show and in
 * what order, what tapping a row says or asks, and how using an item changes both the client's
 * player data and the server's account. Open transfers and goes to the Option sequence; Row and
 * Dialog read labels by path, Rows counts the list's children and Active reads a part's own active
 * flag. Rows are numbered from 000 with the soul stones first, and a used-up item's row is removed
 * so the rows after it move up.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// 200016/item16: 5 soul stones, AP 10/30, soul 1/5; AP fruits ×2, a premium ticket, a power potion
// (hidden), an EXP statue, courage pipes ×2, a bravery pipe, a gacha ticket, a soul fruit, super AP
// fruits ×2, a super soul fruit; in conquest event 1.
public class ItemListTests : GameTest
{
	private static string Row(int i, string part) { return Text("Option/_panelItemList/_listRoot/ItemListItem_" + i.ToString("D3") + "/" + part); }
	private static string Dialog { get { return Text("Option/Panel_Common/_message"); } }

	private static void Open(string id = "200016", string password = "item16")
	{
		Transfer(id, password);
		Goto("Option");
	}

	/// <summary>
	/// activeSelf reads the part's own flag, not whether its parents are active.
	/// </summary>
	private static bool Active(string part) { return GameObject.Find("Option/_panelItemList").transform.Find(part).gameObject.activeSelf; }

	private static int Rows { get { return GameObject.Find("Option/_panelItemList/_listRoot").transform.childCount; } }

	[Fact]
	public void SoulStonesComeFirstThenEachHeldItemButTheHiddenOnes()
	{
		Open();
		Assert.Equal("精靈石", Row(0, "_itemName"));
		Assert.Equal("×5", Row(0, "_itemNum"));
		// Nine item rows follow the stones; the hidden power potion gets none, so there are 10
		// rows in all.
		Assert.Equal(new[] { "體力果實", "高級轉蛋券", "經驗雕像", "勇氣之笛", "英勇之笛", "起始之村轉蛋券", "魂力果實", "超體力果實", "超魂力果實" },
			Enumerable.Range(1, 9).Select(i => Row(i, "_itemName")).ToArray());
		Assert.Equal(10, Rows);
		Assert.False(Active("_msgItemNone"));
		Tap("Option", "OnClickBack");
		Assert.Equal("Map", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void WithNothingHeldTheNoneMessageShows()
	{
		Open("200003", "map333");
		Assert.True(Active("_msgItemNone"));
		Assert.False(Active("_listRoot"));
	}

	[Fact]
	public void AnAPFruitIsUsedAndTheRowsAreReusedAndTrimmed()
	{
		Open();
		// The row object is kept to show the list reuses it after the refresh instead of building
		// a new one.
		GameObject first = GameObject.Find("ItemListItem_001");
		Tap("ItemListItem_001", "OnTapItem");
		Assert.Equal("使用", Text("Option/Panel_Common/_okLabel"));
		Tap("Panel_Common", "OnClickOK");
		// One AP fruit adds 30 here: 10 becomes 40, above the maximum of 30, on the client and on
		// the server.
		Assert.Equal(40, DataManager.user.player.staminaNow);
		Assert.Equal(40, (int)Account("200016").player["staminaNow"]);
		Assert.Equal("×1", Row(1, "_itemNum"));
		Assert.Same(first, GameObject.Find("ItemListItem_001"));

		// AP is full now: the fruit is only read, with the AP it would not raise.
		Tap("ItemListItem_001", "OnTapItem");
		// At 40/30 the dialog has no cancel button, so the fruit can only be read, not used.
		Assert.EndsWith("（現在的AP 40/30）", Dialog);
		Assert.Null(GameObject.Find("Option/Panel_Common/_cancelButton"));
		Tap("Panel_Common", "OnClickOK");

		// AP goes back to 10 on both sides and the list is rebuilt by hand so the second fruit can
		// be used; spending it removes the row and the premium ticket moves up to row 1.
		Account("200016").player["staminaNow"] = 10;
		DataManager.user.player.staminaNow = 10;
		GameObject.Find("Option/_panelItemList").GetComponent<PanelItemList>().InitItemList();
		Tap("ItemListItem_001", "OnTapItem");
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal(9, Rows);
		Assert.Equal("高級轉蛋券", Row(1, "_itemName"));
	}

	[Fact]
	public void ReadOnlyItemsAndTheSoulStoneShowTheirTexts()
	{
		Open();
		Tap("ItemListItem_002", "OnTapItem");
		Assert.Equal("在酒館抽轉蛋時\n可以使用喔！", Dialog);
		Tap("Panel_Common", "OnClickOK");
		Tap("ItemListItem_006", "OnTapItem");
		Assert.Equal("起始之村的轉蛋時\n可以抽SR以上的聖靈喔！", Dialog);
		Tap("Panel_Common", "OnClickOK");

		// The soul stone row's cancel button opens the stone list page on the server's web path
		// and the Web panel.
		Tap("ItemListItem_000", "OnTapItem");
		Assert.StartsWith("寄宿精魂力量的神秘石頭。", Dialog);
		Tap("Panel_Common", "OnClickCancel");
		Assert.Equal(server.BaseUrl + "web/support/stone_info", Application.openedURL);
		Assert.Equal("精靈石清單", Text("Panel_Web/_header"));
	}

	[Fact]
	public void TheConquestPipesRecoverCourageAndStartBravelyTime()
	{
		Open();
		int before = DataManager.conquest.braveNow;
		Tap("ItemListItem_004", "OnTapItem");
		// The dialog shows the courage before use out of 5; one pipe adds 3.
		Assert.Contains("（現在的勇氣值 " + before + "/5）", Dialog);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal(before + 3, DataManager.conquest.braveNow);
		// Server index 4 matches row 4: the hidden potion has an index but no row, which balances
		// the stone row; the count falls from 2 to 1.
		Assert.Equal(1, (long)Account("200016").player["item"][4]["cnt"]);

		Tap("ItemListItem_005", "OnTapItem");
		Tap("Panel_Common", "OnClickOK");
		// The bravery pipe starts BRAVELY TIME; spending its single count removes its row, leaving
		// 9.
		Assert.Equal("BRAVELY TIME開始！", Text("Option/Panel_Common/_title"));
		Assert.True(DataManager.conquest.isbraveryTime);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal(9, Rows);
	}

	[Fact]
	public void AFailedBravelyTimeEntryShowsTheErrorAndFreesTheRow()
	{
		Open();
		// Zeroing the server's count makes the use request fail; after the system error's OK the
		// row can be tapped again and offers use once more.
		Account("200016").player["item"][5]["cnt"] = 0;	// spent on another device: the server lacks it
		Tap("ItemListItem_005", "OnTapItem");
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("發生錯誤。\n請再次選擇。", Text("SystemWindow/Panel_Common/_message"));
		Tap("SystemWindow/Panel_Common", "OnClickOK");
		Tap("ItemListItem_005", "OnTapItem");
		Assert.Equal("使用", Text("Option/Panel_Common/_okLabel"));
	}

	[Fact]
	public void TheStatueKeepsItsUseConfirmation()
	{
		Open();
		Tap("ItemListItem_003", "OnTapItem");
		// The statue's text names a two-hour effect in red; using the only statue removes its row,
		// so the courage pipe moves to row 3.
		Assert.StartsWith("戰鬥中獲得的角色經驗値増加！\n效果從使用後" + NGUIFontColorTag.red + "2小時", Dialog);
		Assert.Equal("使用", Text("Option/Panel_Common/_okLabel"));
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("勇氣之笛", Row(3, "_itemName"));
		Assert.Equal(0, (long)Account("200016").player["item"][3]["cnt"]);
	}

	[Fact]
	public void TheSoulFruitGivesThreeAndTheSuperSoulFruitFillsSoul()
	{
		Open();
		Tap("ItemListItem_007", "OnTapItem");
		// The soul fruit adds 3 to 1, making 4; its row goes, so row 8 is then the super soul
		// fruit, which fills soul to the maximum 5.
		Assert.StartsWith("使用後，恢復３魂力", Dialog);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal(4, (int)Account("200016").player["powerNow"]);
		Assert.Equal("超魂力果實", Row(8, "_itemName"));
		Tap("ItemListItem_008", "OnTapItem");
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal(5, DataManager.user.player.powerNow);
	}

	[Fact]
	public void TheSuperFruitAtFullAPStartsTheFeverThenExtendsIt()
	{
		// AP starts full at 30, so the super fruit starts the fever rather than adding AP.
		Account("200016").player["staminaNow"] = 30;
		Open();
		Tap("ItemListItem_008", "OnTapItem");
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal(FeverType.Fever, DataManager.cover.feverMode);
		// Right after starting, the fever mode is set but hasFeverEffect and the list's fever time
		// display are still false.
		Assert.False(DataManager.cover.hasFeverEffect());
		Assert.False(GameObject.Find("Option/_panelItemList").GetComponent<PanelItemList>().IsShowFeverTime());
		Assert.Equal(30, (int)Account("200016").player["staminaNow"]);	// the event runs: no AP past the maximum

		Tap("ItemListItem_008", "OnTapItem");
		Assert.Contains("FEVER TIME 中！", Dialog);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("FEVER TIME 延長了", Dialog);
		// The extension puts the server's fever end more than one full FeverSeconds past now; with
		// both super fruits spent, 9 rows remain.
		Assert.True(Account("200016").feverEnd > System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + GameServer.GameApi.FeverSeconds);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal(9, Rows);
	}
}
