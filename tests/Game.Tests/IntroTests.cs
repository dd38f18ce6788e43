/*
 * Drives a new account from the title through the prologue and the tutorial's first choices,
 * checking the scene, the dialog texts and the account the test server keeps. NewAccountToIntro
 * accepts the terms and taps the title, which creates the account the Account property picks;
 * Next, ToNameEntry and Name then tap through the dialog in the order the prologue asks for. Later
 * tests stop partway, change PlayerPrefs or restart the engine and sometimes the server, to check
 * what resumes from files and what is asked of the server again. One test calls TutorialManager
 * directly for its step, part, chapter and sequence names.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class IntroTests : GameTest
{
	private static string Scene { get { return SceneManager.GetActiveScene().name; } }

	/// <summary>
	/// The account made by the title tap is the newest on the server, so Last picks it; this holds
	/// only while the test creates no other account.
	/// </summary>
	private GameServer.Account Account { get { return server.Api.Accounts.Last(); } }

	// A new account from the title to the prologue's first line.
	private static void NewAccountToIntro()
	{
		PlayerPrefs.SetInt("ReadAgreement", 1);
		Goto("Title");
		// With no transfer, touching the title makes a new account and, the terms being accepted,
		// goes on to the prologue.
		Tap("Title", "OnTouchScreen");
	}

	private static void Next(int taps)
	{
		// Each tap advances the tutorial dialog by one line.
		for (int i = 0; i < taps; i++) Tap("_tutorialDialog", "OnClickNext");
	}

	// From the first line to the name entry.
	private static void ToNameEntry()
	{
		// Two lines, the naming notice's OK, then one more line reach the name field;
		// HeroNameIsCheckedConfirmedAndStored walks the same steps with checks between them.
		Next(2);
		Tap("Panel_Common", "OnClickOK");
		Next(1);
	}

	private static void Name(string name)
	{
		GameObject.Find("_inputName").GetComponent<UIInput>().value = name;
		// DecideInput checks the typed name: blank-only and seven-character names are refused, a
		// six-character name gets a confirmation dialog.
		Tap("Intro", "DecideInput");
	}

	[Fact]
	public void PrologueLoadsTheTutorialAssetsAndStartsTheDrama()
	{
		NewAccountToIntro();
		Assert.Equal("Intro", Scene);
		Assert.Equal("很久很久以前，大陸被鎖鏈所束縛。", Text("Intro/_tutorialDialog/_text"));
		// Besides the first drama line, the tutorial background and voice are loaded and the
		// picture bundle is stored under Documents/Bundle/Tutorial.
		Assert.NotNull(AssetBundleManager.Get().GetObject(typeof(Texture2D), "main_tut_BG_01"));
		Assert.NotNull(AssetBundleManager.Get().GetObject(typeof(AudioClip), "VOICE_Tutorial_OP_9"));
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(FileLoader.GetDocumentsPath(), "Bundle", "Tutorial", "main_tut_pic_02.unity3d")));
		// The server records tutorial step 1 as soon as the prologue starts.
		Assert.Equal(1, (int)Account.player["tutorial"]);
		Assert.Equal(TutorialManager.TutorialStep.IntroDrama, TutorialManager.GetCurrentTutorialStep());
	}

	[Fact]
	public void HeroNameIsCheckedConfirmedAndStored()
	{
		NewAccountToIntro();
		Next(2);
		Assert.Equal("■關於名字■", Text("Panel_Common/_title"));
		Tap("Panel_Common", "OnClickOK");
		Next(1);
		// The name field starts filled with a default name.
		Assert.Equal("尤里", GameObject.Find("_inputName").GetComponent<UIInput>().value);

		// A full-width space followed by a normal space: a name of blanks only is refused.
		Name("　 ");
		Assert.StartsWith("輸入的名字無法使用。", Text("Panel_Common/_message"));
		Tap("Panel_Common", "OnClickOK");
		// Seven characters are refused and six accepted, so six is the longest name this dialog
		// allows.
		Name("一二三四五六七");
		Assert.StartsWith("輸入的名字無法使用。", Text("Panel_Common/_message"));
		Tap("Panel_Common", "OnClickOK");
		Name("一二三四五六");
		Assert.Equal("玩家名稱\n「一二三四五六」這樣\n可以嗎？", Text("Panel_Common/_message"));
		Tap("Panel_Common", "OnClickOK");
		// The name reaches the server on confirmation, and the next dialog line already uses it.
		Assert.Equal("一二三四五六", (string)Account.player["heroName"]);
		Assert.Equal("「一二三四五六，是個好名字。」", Text("Intro/_tutorialDialog/_text"));
	}

	[Fact]
	public void PushDefaultsAreSentThenStartGoesOnToTheTutorialQuest()
	{
		NewAccountToIntro();
		ToNameEntry();
		Name("亞瑟");
		Tap("Panel_Common", "OnClickOK");
		Next(2);
		Assert.Equal("開始", Text("Panel_Common/_okLabel"));
		// Before the start dialog is answered, the push defaults are already stored: PushRaid
		// locally and option_flag on the server.
		Assert.Equal(1, PlayerPrefs.GetInt("PushRaid"));
		Assert.Equal(0x3F, (int)Account.player["option_flag"]);

		Tap("Panel_Common", "OnClickOK");
		Assert.Equal("Event", Scene);
		// Start leads to the Event scene and moves the server's tutorial step to 3.
		Assert.Equal(3, (int)Account.player["tutorial"]);
	}

	[Fact]
	public void SkipShowsTheDigestSkipsOnTheServerAndGoesToTheMap()
	{
		NewAccountToIntro();
		ToNameEntry();
		Name("亞瑟");
		Tap("Panel_Common", "OnClickOK");
		Next(2);
		// Cancel on the start dialog chooses skip: the server jumps to TutorialEnd and the skip
		// preference is 1 while the digest shows, then 2 once the digest's OK reaches the map.
		Tap("Panel_Common", "OnClickCancel");
		Assert.Equal(GameServer.GameApi.TutorialEnd, (int)Account.player["tutorial"]);
		Assert.Equal(1, PlayerPrefs.GetInt(TutorialManager._playerPrefSkipTutorial));
		Assert.StartsWith("亞瑟", Text("Panel_Tut_TutorialDigest/_message"));
		Tap("Panel_Tut_TutorialDigest", "OnClickOK");
		Assert.Equal("Map", Scene);
		Assert.True(GameObject.Find("Map/Panel_Home") != null);
		Assert.Equal(2, PlayerPrefs.GetInt(TutorialManager._playerPrefSkipTutorial));
	}

	[Fact]
	public void ARestartDuringTheSkipResumesIt()
	{
		NewAccountToIntro();
		ToNameEntry();
		Name("亞瑟");
		Tap("Panel_Common", "OnClickOK");
		// A saved skip preference of 1 is what the restart finds; the title then takes the account
		// to Intro and the digest, with the server already at TutorialEnd.
		PlayerPrefs.SetInt(TutorialManager._playerPrefSkipTutorial, 1);
		PlayerPrefs.Save();

		Restart();
		Goto("Title");
		Tap("Title", "OnTouchScreen");
		Assert.Equal("Intro", Scene);
		Assert.Equal(GameServer.GameApi.TutorialEnd, (int)Account.player["tutorial"]);
		Tap("Panel_Tut_TutorialDigest", "OnClickOK");
		Assert.Equal("Map", Scene);
	}

	[Fact]
	public void TutorialManagerNamesStepsPartsAndChapters()
	{
		// Part names change at IntroEnd, TutorialQuest_2 and FortuneTellerComment, with Max in
		// part D; these calls need no login.
		Assert.Equal("A", TutorialManager.GetPartName(TutorialManager.TutorialStep.IntroEnd));
		Assert.Equal("B", TutorialManager.GetPartName(TutorialManager.TutorialStep.TutorialQuest_2));
		Assert.Equal("C", TutorialManager.GetPartName(TutorialManager.TutorialStep.FortuneTellerComment));
		Assert.Equal("D", TutorialManager.GetPartName(TutorialManager.TutorialStep.Max));
		Assert.Equal("Lottery", TutorialManager.GetTutorialSeqName(TutorialManager.TutorialStep.FortuneTellerComment));
		Assert.Equal("Intro", TutorialManager.GetTutorialSeqName(TutorialManager.TutorialStep.None));
		Assert.Equal("Map", TutorialManager.GetTutorialSeqName(TutorialManager.TutorialStep.Max));

		// SetInitialize gives DataManager a user, so the player's tutorial value can be set
		// directly: 20 still counts as tutorial, 21 no longer does.
		DataManager.SetInitialize();
		DataManager.user.player.tutorial = 20;
		Assert.True(TutorialManager.IsTutorial());
		DataManager.user.player.tutorial = 21;
		Assert.False(TutorialManager.IsTutorial());

		// Starting MainQuest_1_2 sets chapter 5 and the town map type; NextChapter adds one.
		TutorialManager.StartTutorial(TutorialManager.TutorialStep.MainQuest_1_2);
		Assert.Equal(5, TutorialManager.GetCurrentChapterNo());
		Assert.Equal(SeqMap.MapType.Town, SeqMap._currentMapType);
		TutorialManager.NextChapter();
		Assert.Equal(6, TutorialManager.GetCurrentChapterNo());
		// With the skip preference at 1, the sequence for FortuneTellerComment becomes Intro
		// instead of Lottery.
		PlayerPrefs.SetInt(TutorialManager._playerPrefSkipTutorial, 1);
		Assert.Equal("Intro", TutorialManager.GetTutorialSeqName(TutorialManager.TutorialStep.FortuneTellerComment));
		// ClearTutorialData puts the chapter back to 1 and the step to Max.
		TutorialManager.ClearTutorialData();
		Assert.Equal(1, TutorialManager.GetCurrentChapterNo());
		Assert.Equal(TutorialManager.TutorialStep.Max, TutorialManager.GetCurrentTutorialStep());
	}

	[Fact]
	public void NextTutorialSequenceProceedsOnTheServer()
	{
		// The account's server step is set to 8 before the transfer, so the login puts the client
		// at MainQuest_1_1.
		server.Api.Accounts.First(a => a.transferId == "200003").player["tutorial"] = 8;
		Transfer("200003", "map333");
		Assert.Equal(TutorialManager.TutorialStep.MainQuest_1_1, TutorialManager.GetCurrentTutorialStep());

		// NextTutorialSequence(true) returns the next scene's name at once; the new step, chapter
		// 4 and the server's step 9 show only after Settle lets the request finish.
		Assert.Equal("Map", TutorialManager.NextTutorialSequence(true));
		Settle();
		Assert.Equal(TutorialManager.TutorialStep.TownEvent_ChapterInfo, TutorialManager.GetCurrentTutorialStep());
		Assert.Equal(4, TutorialManager.GetCurrentChapterNo());
		Assert.Equal(9, (int)server.Api.Accounts.First(a => a.transferId == "200003").player["tutorial"]);

		// A request that fails goes back to the title, not on to the next step's scene.
		DataManager.user.player.tutorial = (int)TutorialManager.TutorialStep.TownEvent_DirectToBar;
		// UpdateTutorialStep makes the client take up the step just set, so the next sequence
		// starts from TownEvent_DirectToBar.
		TutorialManager.UpdateTutorialStep();
		// The changed URL is what makes this request fail.
		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl + "down/");
		TutorialManager.NextTutorialSequence(true);
		Settle();
		Assert.Equal("Title", Scene);
	}

	// Quit, then started again as a device is: its files kept, the server's too.
	private void QuitAndStartAgain(bool server)
	{
		// Quit, then a reset of memory; with server true the test server also restarts on its data
		// and state paths, and RestartServer publishes its new URL before the title is reached.
		Application.Quit();
		Restart();
		if (server) RestartServer();
		Goto("Title");
	}

	[Fact]
	public void AResumedDramaShowsTheStoredName()
	{
		NewAccountToIntro();
		ToNameEntry();
		Name("亞瑟");
		Tap("Panel_Common", "OnClickOK");
		// The name stored before quitting appears in the resumed drama's line.
		QuitAndStartAgain(false);
		Tap("Title", "OnTouchScreen");
		Assert.Equal("「亞瑟，你醒了嗎？」", Text("Intro/_tutorialDialog/_text"));
	}

	[Fact]
	public void TheServerKeepsItsAccountsAcrossARestart()
	{
		NewAccountToIntro();
		ToNameEntry();
		Name("亞瑟");
		Tap("Panel_Common", "OnClickOK");
		Next(2);
		PlayerPrefs.SetInt(TutorialManager._playerPrefSkipTutorial, 1);	// skip chosen, quit before the server's answer
		QuitAndStartAgain(true);
		// After the server restart the title still shows the account's ID, written with a comma,
		// and the touch resumes the skip into the digest.
		Assert.Equal("ID:100,001", Text("Title/_txtYourID"));
		Tap("Title", "OnTouchScreen");
		Assert.StartsWith("亞瑟", Text("Panel_Tut_TutorialDigest/_message"));
	}
}
