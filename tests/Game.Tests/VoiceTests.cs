/*
 * Checks the voice list opened from a card's detail. It covers the order of the ten rows and which
 * of them favour locks, playback and the prerequisite note, closing by button or back key, and
 * reuse of the rows when the list is reopened for the same character. The getters re-find
 * Panel_VoiceSelect on every call, and Lines reads each row's _label in child order, so they show
 * the list as it is at that moment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The voice list of a card's detail. 200014/alch14 has favour 4 with character 1001, whose weapon
// No.2001 is made from it; 200003/map333 has none.
public class VoiceTests : GameTest
{
	private static PanelVoiceSelect Panel { get { return GameObject.Find("Panel_VoiceSelect").GetComponent<PanelVoiceSelect>(); } }
	private static Transform Items { get { return GameObject.Find("Panel_VoiceSelect/_tween/_itemRoot").transform; } }
	private static string[] Lines { get { return Items.Cast<Transform>().Select(t => t.Find("_label").GetComponent<UILabel>().text).ToArray(); } }

	// The voices of weapon No.2001's character, from the alchemy's card details.
	private static void OpenFromAlchemy()
	{
		Transfer("200014", "alch14");
		// Both first-enter prefs are set, so the alchemy screen opens as already visited.
		PlayerPrefs.SetInt(SeqAlchemy.FirstEnterRegistryName, 1);
		PlayerPrefs.SetInt(SeqAlchemy.EventFirstEnterRegistryName, 1);
		Goto("Alchemy");
		Tap("_panelAlchemyTop", "OnClickMaterial");
		// A long press on the material opens its card detail, whose _extra holds the voice button.
		Tap("Arcana2001", "OnLongPress");
		Tap("_extra", "OnClickVoice");
	}

	[Fact]
	public void TheLinesAreListedInOrderWithThoseAboveTheFavourLocked()
	{
		OpenFromAlchemy();
		Assert.Equal(new[] { "登場", "必殺技①", "必殺技②", "必殺技③", "傳授必殺", "親愛度①", "未開放", "最愛①", "未開放", "未開放" }, Lines);
		// Row names carry a prefix and their own item number, so the tenth row is
		// 30_VoiceSelectItem_07 rather than _09, and taps address rows by these names.
		Assert.Equal("00_VoiceSelectItem_00", Items.GetChild(0).name);
		Assert.Equal("30_VoiceSelectItem_07", Items.GetChild(9).name);
		Assert.True(Panel.IsWindowOpen());
	}

	[Fact]
	public void AnOpenLinePlaysUntilItEndsAndALockedOneTellsWhy()
	{
		OpenFromAlchemy();
		Tap("30_VoiceSelectItem_05", "OnClick");
		// Playing records the character's voice on the SE player and switches the row button's
		// sprite.
		Assert.Equal("VOICE_01001_vig1", SoundManager.GetSePlayer().played.Last());
		Assert.True(Panel.IsVoicePlaying());
		Assert.Equal("Com_Button02_Select01", Items.Find("30_VoiceSelectItem_05/_button").GetComponent<UISprite>().spriteName);
		// After 60 frames the voice has ended and IsVoicePlaying clears.
		Frames(60);
		Assert.False(Panel.IsVoicePlaying());

		// A locked row shows the favour level it needs instead of playing.
		Tap("30_VoiceSelectItem_06", "OnClick");
		Assert.Equal("條件：親愛度Lv6開放", Text("_tweenPrereq/_txtPrereqInfo"));
		Tap("30_VoiceSelectItem_04", "OnClick");
		Assert.Equal("條件：親愛度Lv5開放", Text("_tweenPrereq/_txtPrereqInfo"));
	}

	[Fact]
	public void TheCloseButtonAndTheBackKeyCloseTheList()
	{
		OpenFromAlchemy();
		Tap("00_VoiceSelectItem_00", "OnClick");
		Tap("_extra", "OnClickVoiceClose");
		Assert.False(Panel.IsWindowOpen());
		Assert.Null(GameObject.Find("Panel_VoiceSelect/_tween"));
		// After closing, the panel is still reachable under _extra with only its _tween gone, and
		// no voice is left playing.
		Assert.False(GameObject.Find("_extra/_nullVoicePanel/Panel_VoiceSelect").GetComponent<PanelVoiceSelect>().IsVoicePlaying());

		Tap("_extra", "OnClickVoice");
		Assert.True(Panel.IsWindowOpen());
		// The back key closes the list but stays in Alchemy.
		Engine.PressKey(KeyCode.Escape);
		Settle();
		Assert.Null(GameObject.Find("Panel_VoiceSelect/_tween"));
		Assert.Equal("Alchemy", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void WithNoFavourOnlyTheFirstLinesOpenAndTheSameCharacterKeepsItsList()
	{
		// This account has no favour, and it reaches the voices through the story book's character
		// info.
		Transfer("200003", "map333");
		Goto("Option");
		Tap("Option", "OnClickTab", "1");
		Tap("Option", "OnClickCategory", "Character");
		Tap("PanelCharacter", "OnSelectChapter", "1");
		Tap("PanelCharacter", "OnSelectStory", "0");
		Tap("_extra", "OnClickVoice");
		Assert.Equal(new[] { "登場", "必殺技①", "必殺技②", "必殺技③", "傳授必殺", "未開放", "未開放", "未開放", "未開放", "未開放" }, Lines);
		Tap("30_VoiceSelectItem_03", "OnClick");
		Assert.Equal("條件：親愛度Lv1開放", Text("_tweenPrereq/_txtPrereqInfo"));

		// Reopening for the same character reuses the same row objects, so the count stays 10.
		Transform first = Items.GetChild(0);
		Tap("_extra", "OnClickVoiceClose");
		Tap("_extra", "OnClickVoice");
		Assert.Same(first, Items.GetChild(0));
		Assert.Equal(10, Items.childCount);
	}
}
