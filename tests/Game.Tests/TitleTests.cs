/*
 * Covers the title sequence from boot to the first scene a login reaches. It checks the start-up
 * cleanup of documents and prefs, the terms dialog, account transfer, the forced update, cache
 * clearing, the back key, and accounts that resume a tutorial quest or an unfinished rune set.
 * Account records on server.Api can be changed before login. Results are read from scene names,
 * label text, PlayerPrefs and files under the documents path. Restart followed by Boot stands for
 * relaunching the app.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTests : GameTest
{
	/// <summary>
	/// Read again on each use.
	/// </summary>
	private static string Documents { get { return FileLoader.GetDocumentsPath(); } }

	private static void Boot()
	{
		Goto("Title");
	}

	private static string Scene { get { return SceneManager.GetActiveScene().name; } }

	[Fact]
	public void BootWipesStaleFilesAndShowsVersionAndSavedId()
	{
		// At boot the .dat file is wiped while the .txt file stays.
		File.WriteAllText(Path.Combine(Documents, "old.dat"), "x");
		File.WriteAllText(Path.Combine(Documents, "keep.txt"), "x");
		PlayerPrefs.SetString("AppVer", "stale");
		PlayerPrefs.SetString("YourID", "ID:100,001");
		Boot();
		Assert.Equal("ver " + AppInit.relVersion, Text("Title/_txtVersion"));
		Assert.Equal("ID:100,001", Text("Title/_txtYourID"));
		Assert.False(File.Exists(Path.Combine(Documents, "old.dat")));
		Assert.True(File.Exists(Path.Combine(Documents, "keep.txt")));
		// AppVer is stored as an HMAC-SHA1 built from the device model and the release version,
		// not as the plain version.
		Assert.Equal(NativePlugin.HMACSHA1("VC" + SystemInfo.deviceModel + "CC", AppInit.relVersion), PlayerPrefs.GetString("AppVer"));
		Assert.Equal("BGM_TITLE_CC3", SoundManager.GetBgmPlayer().nowPlaying);

		File.WriteAllText(Path.Combine(Documents, "new.dat"), "x");
		// This boot happens with AppVer already matching, and new.dat survives it, so the wipe
		// follows a mismatch and not every boot.
		Restart();
		Boot();
		Assert.True(File.Exists(Path.Combine(Documents, "new.dat")));
	}

	[Fact]
	public void TapLogsInDownloadsAndGoesToTheIntroForANewAccount()
	{
		Boot();
		// ReadAgreement is unset here, so touching the title brings up the terms, and accepting
		// them records the flag before login goes on.
		Tap("Title", "OnTouchScreen");
		Tap("Panel_Agreement", "OnClickAccept");
		Assert.Equal("Intro", Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("ReadAgreement"));
		Assert.Equal("ID:100,001", PlayerPrefs.GetString("YourID"));
		// These counts are those of the server's master data: 3 home entries and 5 tips.
		Assert.Equal(3, DataManager.home.masterData.Count);
		Assert.Equal(5, DataManager.tips.tipsList.Count);
		Assert.NotEmpty(DataManager.story.storyList);
		Assert.Equal(TutorialManager.TutorialStep.IntroDrama, TutorialManager.GetCurrentTutorialStep());
		Assert.True(GameObject.Find("Title") == null);
	}

	[Fact]
	public void TransferLogsInAsThatAccountAndRebuildsPushPrefs()
	{
		// Sets only the raid rescue bit, so after login PushRaid is 1 and PushVipPurchase 0, which
		// shows the push prefs are rebuilt from option_flag.
		server.Api.Accounts.First(a => a.transferId == "200003").player["option_flag"] = (int)OPTION_FLAGS.NOTIFY_RAID_RESCUE;
		// A wrong password keeps the transfer panel open with an error, and correcting the input
		// and pressing OK retries in the same panel.
		Transfer("200003", "wrong");
		Assert.Equal("ID或密碼錯誤。", Text("Panel_TransAccount/_error"));
		GameObject.Find("InputPassword").GetComponent<UIInput>().value = "map333";
		Tap("Panel_TransAccount", "OnClickOK");
		Assert.Equal("Map", Scene);
		Assert.True(GameObject.Find("Map/Panel_Home") != null);
		Assert.Equal("ID:200,003", PlayerPrefs.GetString("YourID"));
		Assert.Equal(1, PlayerPrefs.GetInt("PushRaid"));
		Assert.Equal(0, PlayerPrefs.GetInt("PushVipPurchase"));
	}

	[Fact]
	public void DecliningTheTermsShowsTheNoticeAndWaitsAgain()
	{
		Boot();
		Tap("Title", "OnTouchScreen");
		Tap("Panel_Agreement", "OnClickDecline");
		// EndsWith is used because the message has other text before the notice.
		Assert.EndsWith("\n需同意使用規範\n", Text("Panel_Common/_message"));
		Tap("Panel_Common", "OnClickOK");
		// Declining leaves ReadAgreement unset, so the next touch shows the terms again.
		Assert.False(PlayerPrefs.HasKey("ReadAgreement"));
		Assert.True(GameObject.Find("Panel_Common") == null);
		Tap("Title", "OnTouchScreen");
		Assert.True(GameObject.Find("Panel_Agreement") != null);
	}

	[Fact]
	public void AnOldClientIsToldToUpdateAndTheStoreOpens()
	{
		// Replaces 3.0.0 with 9.9.9 in the served settings, so login stops at the update prompt,
		// and the preset agreement flag skips the terms.
		EditData("settings.json", "3.0.0", "9.9.9");
		PlayerPrefs.SetInt("ReadAgreement", 1);
		Boot();
		Tap("Title", "OnTouchScreen");
		Assert.StartsWith("有新的版本。", Text("SystemWindow/Panel_Common/_message"));
		Assert.Equal("更新", Text("SystemWindow/Panel_Common/_okLabel"));
		Tap("Panel_Common", "OnClickOK");
		// OK opens the store on the server's base URL, and touching the title again brings the
		// prompt back instead of logging in.
		Assert.Equal(server.BaseUrl + "store", Application.openedURL);
		Tap("Title", "OnTouchScreen");
		Assert.True(GameObject.Find("SystemWindow/Panel_Common") != null);
	}

	[Fact]
	public void CacheClearAsksClearsOnAWorkerAndReportsFinished()
	{
		// The bundle folder is made before boot, and HomeDesc.dat after boot, so the boot wipe
		// can't remove the file before the cache clear does.
		Directory.CreateDirectory(Path.Combine(Documents, "Bundle", "Common"));
		File.WriteAllText(Path.Combine(Documents, "Bundle", "Common", "tips.unity3d"), "x");
		Boot();
		File.WriteAllText(Path.Combine(Documents, "HomeDesc.dat"), "x");
		PlayerPrefs.SetInt("CardFilter3_SellChara_CardSort", 2);
		Tap("Title", "OnClickCacheClear");
		Assert.Equal("刪除", Text("Panel_Common/_okLabel"));
		// Cancel deletes nothing.
		Tap("Panel_Common", "OnClickCancel");
		Assert.True(File.Exists(Path.Combine(Documents, "HomeDesc.dat")));

		Tap("Title", "OnClickCacheClear");
		Tap("Panel_Common", "OnClickOK");
		// The clear runs on a worker, so the test polls frames until the finished message shows
		// rather than checking right after OK.
		FramesUntil(() => GameObject.Find("Panel_Common") != null && Text("Panel_Common/_message") == "遊戲資訊已清除。");
		Assert.False(Directory.Exists(Path.Combine(Documents, "Bundle")));
		Assert.False(File.Exists(Path.Combine(Documents, "HomeDesc.dat")));
		Assert.False(PlayerPrefs.HasKey("CardFilter3_SellChara_CardSort"));
		Tap("Panel_Common", "OnClickOK");
		// After the finished dialog is closed, the button asks again.
		Tap("Title", "OnClickCacheClear");
		Assert.True(GameObject.Find("Panel_Common") != null);

		// The bundle clear acts at once, with no dialog, and leaves the prefs.
		File.WriteAllText(Path.Combine(Documents, "HomeDesc.dat"), "x");
		PlayerPrefs.SetInt("CardFilter3_SellChara_CardSort", 2);
		// OnClickBundleClear runs with no confirmation step.
		Tap("Title", "OnClickBundleClear");
		Assert.False(File.Exists(Path.Combine(Documents, "HomeDesc.dat")));
		Assert.True(PlayerPrefs.HasKey("CardFilter3_SellChara_CardSort"));
	}

	[Fact]
	public void BackKeyAtTheTitleAsksAndQuits()
	{
		Boot();
		// Escape acts as the back key, and Settle lets the dialog open before its text is read.
		Engine.PressKey(KeyCode.Escape);
		Settle();
		Assert.Equal("要結束遊戲嗎？", Text("SystemWindow/Panel_Common/_message"));
		Tap("Panel_Common", "OnClickCancel");
		Assert.False(Application.isQuitting);
		Engine.PressKey(KeyCode.Escape);
		Settle();
		Tap("Panel_Common", "OnClickOK");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void AnAccountInTheTutorialQuestEntersItAgain()
	{
		Transfer("200001", "quest2");
		Assert.Equal("Event", Scene);
		// Login goes straight into the Event scene with the tutorial quest's drama.
		Assert.Equal(TutorialManager._tutorialQuestID, SeqEvent.GetDramaInfo().dramaData.dramaID);
	}

	[Fact]
	public void APendingRuneSetIsRestoredThenTheResultShows()
	{
		// This account left a rune set unfinished; confirming the notice opens ComposeResult,
		// returns to Map, and clears need_rune_set on the server.
		Transfer("200002", "rune22");
		Assert.StartsWith("上次的符文設定尚未完成。", Text("Panel_Common/_message"));
		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("ComposeResult", Scene);
		Assert.Equal("Map", SeqComposeResult.ReturnSeqName);
		Assert.False((bool)server.Api.Accounts.First(a => a.transferId == "200002").rune["compose"]["need_rune_set"]);
	}

	[Fact]
	public void DebugButtonsWriteTheirLabels()
	{
		Boot();
		GameObject title = GameObject.Find("Title");
		// Each of the four hidden debug buttons is activated and given a UILabel, so the text the
		// title writes can be read back.
		UILabel[] labels = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject button = title.transform.Find("_nullDebugButtons" + i).gameObject;
			button.SetActive(true);
			return button.AddComponent<UILabel>();
		}).ToArray();
		// Index 2 receives the dev bundle label and index 3 the build pipeline note.
		title.SendMessage("SetForceUseDevBundle", true);
		Assert.Equal("參照開發包：ON", labels[2].text);
		Assert.True(DataManager.accessor.provider.IsForceUseDevelopBundle);
		title.SendMessage("OnClickUseBuildPipelineAssetBundle");
		Assert.Equal("只於iOS實機上有用...", labels[3].text);
	}

	[Fact]
	public void PrefsSetSinceTheLastSaveAreKeptAtQuit()
	{
		Transfer("200003", "map333");
		// Quitting keeps the prefs set at transfer, so after a restart the title shows that
		// account's ID.
		Application.Quit();
		Restart();
		Boot();
		Assert.Equal("ID:200,003", Text("Title/_txtYourID"));
	}
}
