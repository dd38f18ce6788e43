/*
 * Checks the link ID panel for account 200003: the issued ID, setting a password in two entries,
 * the rules the client and the server each apply, copying the ID and leaving in the middle of
 * setting a password. Open goes to the Option sequence and its tab 2; Type fills an input and then
 * taps the panel's step method, as the player's entry would.
 */
using UnityEngine;
using Xunit;

// The link ID panel, the option screen's third tab.
public class LinkIdTests : GameTest
{
	private static string Dialog { get { return Text("Option/Panel_Common/_message"); } }

	private static void Open()
	{
		Transfer("200003", "map333");
		Goto("Option");
		Tap("Option", "OnClickTab", "2");
	}

	private static void Type(string field, string text, string step)
	{
		GameObject.Find(field).GetComponent<UIInput>().value = text;
		Tap("_panelDmmMobileID", step);
	}

	[Fact]
	public void TheLinkIdIsIssuedOnceAndShown()
	{
		Open();
		string id = Text("_panelDmmMobileID/_txtID");
		// The ID is ten characters and matches the server's record; reopening the screen shows the
		// same ID, not a new one.
		Assert.Equal(10, id.Length);
		Assert.Equal(id, Account("200003").linkId);

		Goto("Option");
		Assert.Equal(id, Text("_panelDmmMobileID/_txtID"));
	}

	[Fact]
	public void APasswordTypedTwiceIsStoredWithItsValidityAndTheHelpPageOpens()
	{
		Open();
		Type("_firstPass", "abc123XY", "SetFirstPassword");
		Assert.Equal("為保險起見，請重新輸入", Text("_secondPass/label"));
		Type("_secondPass", "abc123XY", "SetSecondPassword");
		// Decide stores the password on the server and shows its validity time, formatted by
		// DataManager.getTimeString inside colour tags; the OK then opens the help page.
		Tap("_panelDmmMobileID", "Decide");
		Assert.StartsWith("資料連動ID/密碼\n已發行完畢", Dialog);
		Assert.Equal("abc123XY", Account("200003").linkPassword);
		Assert.Equal("[c][000000]" + DataManager.getTimeString(DataManager.user.dmmmobile.pass_validtime, false) + "[-][/c]", Text("_panelDmmMobileID/_passValidTime"));
		Tap("Panel_Common", "OnClickOK");
		Assert.StartsWith(server.BaseUrl + "help/DMM_mobile.html", Application.openedURL);
		Assert.Equal("設定完畢 (點擊可再次設定)", Text("_firstPass/label"));
	}

	[Theory]
	[InlineData("abc12")]
	[InlineData("abc12345678901")]
	[InlineData("abc-123")]
	public void AFirstPasswordOutsideTheRuleIsRefused(string password)
	{
		Open();
		Type("_firstPass", password, "SetFirstPassword");
		Assert.StartsWith("密碼請設定半形英數字", Dialog);
		Assert.Equal("", GameObject.Find("_firstPass").GetComponent<UIInput>().value);
		// A refused first entry clears the field and keeps the second one disabled.
		Assert.False(GameObject.Find("_secondPass").GetComponent<UIInput>().enabled);
	}

	[Fact]
	public void TwoPasswordsThatDifferAreRefusedAndTheServerChecksTheRuleAgain()
	{
		Open();
		Type("_firstPass", "abc123", "SetFirstPassword");
		Type("_secondPass", "abc124", "SetSecondPassword");
		Assert.Equal("密碼不一致。\n請再次輸入。", Dialog);
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("", GameObject.Find("_secondPass").GetComponent<UIInput>().value);

		// Filling both fields directly skips the client's first-entry check, so the refusal of
		// "ab" comes from the server, which stores no password.
		GameObject.Find("_firstPass").GetComponent<UIInput>().value = "ab";
		GameObject.Find("_secondPass").GetComponent<UIInput>().value = "ab";
		Tap("_panelDmmMobileID", "Decide");
		Assert.Equal("發生錯誤，無法設定。\n請再次輸入。", Dialog);
		Assert.Null(Account("200003").linkPassword);
	}

	[Fact]
	public void CopyPutsTheIdOnTheClipboardAndLeavingDropsAHalfSetPassword()
	{
		Open();
		Tap("_panelDmmMobileID", "CopyID");
		Assert.EndsWith("連動ID：" + Account("200003").linkId, NativePlugin.clipBoard);

		Type("_firstPass", "abc123", "SetFirstPassword");
		PanelDmmMobileID panel = GameObject.Find("_panelDmmMobileID").GetComponent<PanelDmmMobileID>();
		// After the first entry the panel counts as in progress; switching to tab 0 ends that.
		Assert.True(panel.IsInProgress());
		Tap("Option", "OnClickTab", "0");
		Assert.False(panel.IsInProgress());
	}
}
