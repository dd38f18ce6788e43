/*
 * Drives the option screen's story book through its taps and checks what appears: the opening
 * category and the category kept for the next visit, chapter and story pages, the clear effect for
 * a finished story, dramas and character info opened from the list, and the back path out to the
 * map. Most tests log in with Transfer, reach the Option sequence and tap tab 1. The static
 * helpers query the live hierarchy on each call, so they see whatever the last tap or frame left
 * behind.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The story book, the option screen's second tab.
public class StoryBookTests : GameTest
{
	/// <summary>
	/// Prefix of the path under which each category panel hangs; lookups join it with a panel and
	/// page name, as in Book + "PanelMainStory/_leftPages/Chapter2".
	/// </summary>
	private const string Book = "Option/_panelScenarioStoryList/_nullScenariosPanels/";
	private static string Scene { get { return SceneManager.GetActiveScene().name; } }
	/// <summary>
	/// GameObject.Find skips inactive objects, so a panel that exists but is hidden counts as not
	/// shown.
	/// </summary>
	private static bool Shown(string path) { return GameObject.Find(path) != null; }
	private static PanelScenarioStoryList List { get { return GameObject.Find("Option/_panelScenarioStoryList").GetComponent<PanelScenarioStoryList>(); } }
	/// <summary>
	/// Uses transform.Find rather than GameObject.Find so the button is found even while inactive,
	/// which lets later checks read activeSelf.
	/// </summary>
	private static UIButton BackButton { get { return GameObject.Find("Option").transform.Find("_backButton").GetComponent<UIButton>(); } }

	/// <summary>
	/// The default account and password are the ones most tests here share.
	/// </summary>
	private static void OpenBook(string id = "200003", string password = "map333")
	{
		Transfer(id, password);
		Goto("Option");
		// The tab index is passed as the string "1", and it opens the story book.
		Tap("Option", "OnClickTab", "1");
	}

	[Fact]
	public void TheBookOpensOnACategoryAndAnotherFlipsIn()
	{
		OpenBook();
		Assert.Equal("第2章", Text(Book + "PanelMainStory/_leftPages/Chapter2"));
		// Switching category removes the main story panel from view rather than stacking both.
		Tap("Option", "OnClickCategory", "SideStory");
		Assert.False(Shown(Book + "PanelMainStory"));
		Tap("PanelSideStory", "OnSelectChapter", "1");
		Assert.Equal("外傳 少女的祈願 其一", Text(Book + "PanelSideStory/_rightPages/Story0"));

		// The category is kept for the next visit.
		Goto("Option");
		Assert.True(Shown(Book + "PanelSideStory"));
	}

	[Fact]
	public void AFlipSwapsThePanelOnlyForAnotherCategoryAndBackReturnsAfterTheFade()
	{
		OpenBook();
		Tap("PanelMainStory", "OnSelectChapter", "1");
		// Asking for the category already shown still disables back until Settle runs the fade,
		// and it keeps the quest menu.
		List.ChangeScenario(PanelScenario.ScenarioType.MainStory);
		Assert.False(BackButton.isEnabled);
		Settle();
		Assert.True(BackButton.isEnabled);
		Assert.Equal(PanelScenarioBase.MenuType.SelectQuest, List.GetMenuType());

		// Going to another category and back is what resets the menu to chapter selection.
		Tap("Option", "OnClickCategory", "Character");
		Tap("Option", "OnClickCategory", "MainStory");
		Assert.Equal(PanelScenarioBase.MenuType.SelectChapter, List.GetMenuType());
	}

	[Fact]
	public void AClearedStoryPlaysTheLogoAndTheCompleteEffectThenGoesToTheMap()
	{
		// This account has a story clear to report, and the book opens by itself at the cleared
		// story's effect.
		Transfer("200017", "book17");
		SequenceManager.ChangeSequence("Option");
		FramesUntil(() => Shown(Book + "PanelMainStory/_currentEffect"));
		Assert.Equal("第1話 河畔的異變", Text(Book + "PanelMainStory/_rightPages/Story1"));
		GameObject.Find("Option").SendMessage("OnClickTab", 0);		// the tabs wait for the effect
		Assert.False(Shown("Option/_panelItemList"));
		// The logo has to appear first and the completion effect second, and only after both does
		// the scene move to Map.
		FramesUntil(() => Shown("_nullClearEffect/Clear_Logo"));
		FramesUntil(() => Shown("_nullClearEffect/Scenario_Comp"));
		Assert.Equal("White", Text("Option/_panelBook/_pageColour"));
		FramesUntil(() => Scene == "Map");
		// Once the clear has been shown it is dropped from the story data.
		Assert.Null(DataManager.story.clear);

		// The clear is told once.
		Restart();
		// A fresh login after Restart brings back no clear, so the server stops sending it once it
		// has been shown.
		Transfer("200017", "book17");
		Assert.Null(DataManager.story.clear);
	}

	[Fact]
	public void AClearedStoryOpensItsChapter()
	{
		// Replaces this account's clear record before login, so the record's title should appear
		// in slot Story0 rather than in the Story1 of the default clear.
		Account("200017").storyClear = System.Text.Json.Nodes.JsonNode.Parse("{\"type\": 0, \"chapter\": 2, \"title\": \"第3話 峽谷的風\", \"quest_id\": 210101}");
		Transfer("200017", "book17");
		SequenceManager.ChangeSequence("Option");
		FramesUntil(() => Shown(Book + "PanelMainStory/_currentEffect"));
		Assert.Equal("第3話 峽谷的風", Text(Book + "PanelMainStory/_rightPages/Story0"));
	}

	[Fact]
	public void AStorysDramaPlaysAndTheListComesBack()
	{
		OpenBook();
		Tap("PanelMainStory", "OnSelectChapter", "1");
		// Picking a story hides the whole book while its drama plays.
		Tap("PanelMainStory", "OnSelectStory", "1");
		Assert.False(Shown(Book));
		Assert.Equal("河畔傳來了奇怪的聲音。", Text("_nullEventPlayer/PanelDramaViewer/_dialog/_text"));
		Tap("_dialog", "OnClickNext");
		Assert.Equal("「去看看吧。」", Text("_nullEventPlayer/PanelDramaViewer/_dialog/_text"));
		// The second OnClickNext ends this two-line drama and brings back the list, with back both
		// enabled and active.
		Tap("_dialog", "OnClickNext");
		Assert.True(Shown(Book + "PanelMainStory/_rightPages/Story1"));
		Assert.False(Shown("_nullEventPlayer/PanelDramaViewer"));
		Assert.True(BackButton.isEnabled && BackButton.gameObject.activeSelf);

		// A second story can be played from the restored list.
		Tap("PanelMainStory", "OnSelectStory", "0");
		Assert.Equal("歡迎來到這片大陸，Kai。", Text("_nullEventPlayer/PanelDramaViewer/_dialog/_text"));
	}

	[Fact]
	public void ACharactersInfoOpensAndCloses()
	{
		OpenBook();
		Tap("Option", "OnClickCategory", "Character");
		Tap("PanelCharacter", "OnSelectChapter", "1");
		Tap("PanelCharacter", "OnSelectStory", "1");
		// StartsWith is used because more status text follows the name.
		Assert.StartsWith("布蘭 ", Text("Panel_CharaInfo/_status"));
		Assert.False(Shown(Book));
		// Exit returns to the character panel and not to the map.
		Tap("Panel_CharaInfo/Panel_CharaInfo", "OnClickExit");
		Assert.False(Shown("Panel_CharaInfo/Panel_CharaInfo"));
		Assert.True(Shown(Book + "PanelCharacter"));
		Assert.True(BackButton.isEnabled && BackButton.gameObject.activeSelf);
	}

	[Fact]
	public void BackGoesToTheChaptersThenTheMapAndTheInfosMapButtonLeavesToo()
	{
		OpenBook();
		Tap("PanelMainStory", "OnSelectChapter", "1");
		// Each back steps out by one level: first from the quests to the chapters, then out of the
		// book to Map.
		Tap("Option", "OnClickBack");
		Assert.Equal(PanelScenarioBase.MenuType.SelectChapter, List.GetMenuType());
		Tap("Option", "OnClickBack");
		Assert.Equal("Map", Scene);

		OpenBook();
		Tap("Option", "OnClickCategory", "Character");
		Tap("PanelCharacter", "OnSelectChapter", "1");
		Tap("PanelCharacter", "OnSelectStory", "0");
		// The info panel's map button leaves the book directly.
		Tap("Panel_CharaInfo/Panel_CharaInfo", "OnClickMap");
		Assert.Equal("Map", Scene);
	}
}
