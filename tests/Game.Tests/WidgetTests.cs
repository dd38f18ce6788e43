/*
 * Checks single UI components built on bare GameObjects: a long-press selecter, a progress arrow's
 * clear effect, a list tab, an event pop, ObjectBinder lookups, download progress text, the
 * recording wrapper, the debug gacha singleton, and a change to a sequence missing from the build.
 * Most tests make the objects with AddComponent, then drive them with direct calls and Frames to
 * advance time.
 */
using System.Collections.Generic;
using System.Text;
using DORBETOR;
using UnityEngine;
using Xunit;

public class WidgetTests : GameTest
{
	[Fact]
	public void SelecterOpensAfterALongPressAndRunsOnClickOnlyWhenOpen()
	{
		ButtonSelecter selecter = new GameObject("Selecter").AddComponent<ButtonSelecter>();
		// The tween starts hidden, so its appearance after the long press can be seen.
		selecter._tween.gameObject.SetActive(false);
		int clicks = 0;
		selecter.onClick.Add(new EventDelegate(() => clicks++));
		selecter.AddSelecterItem("First");
		selecter.AddSelecterItem("Second");
		Transform item = selecter._gridSelcterItem.transform.Find("001_SelecterItem");
		Assert.Equal("Second", item.GetComponent<SelecterItem>().GetText());

		// A press held 12 frames is too short, so releasing clicks nothing.
		selecter.OnPress();
		Frames(12);
		selecter.OnRelease();
		Assert.Equal(0, clicks);
		Frames(1);

		selecter.OnPress();
		Frames(12);
		Assert.False(selecter._tween.gameObject.activeSelf);
		// The selecter opens on the frame after frame 12.
		Frames(1);
		Assert.True(selecter._tween.gameObject.activeSelf);
		item.gameObject.SendMessage("OnDragOver");
		// Dragging over item 001 sets selected to 2.
		Assert.Equal(2, selecter.selected);
		selecter.OnRelease();
		Assert.Equal(1, clicks);
		// The end of the tween hides it again.
		selecter.OnFinishedTween();
		Assert.False(selecter._tween.gameObject.activeSelf);
	}

	[Fact]
	public void ProgressArrowRemovesItsFinishedEffect()
	{
		GameObject go = new GameObject("Arrow");
		// Tag 1 makes _nullArrow[1] the arrow shown first.
		go.AddComponent<CommonTag>().tagNum = 1;
		SpriteProgressArrow arrow = go.AddComponent<SpriteProgressArrow>();
		arrow.Initialize(null, false);
		Assert.True(arrow._nullArrow[1].activeSelf);

		arrow.PlayEffect();
		GameObject effect = go.transform.Find("SpriteProgressArrowClear01L").gameObject;
		Assert.True(arrow.IsPlayEffect());
		arrow.PlayEffect();
		Assert.Equal(6, go.transform.childCount);

		// After two frames the effect has been destroyed, so it compares equal to null, and the
		// shown arrow moves to index 0.
		Frames(2);
		Assert.True(effect == null);
		Assert.True(arrow._nullArrow[0].activeSelf);
		Assert.False(arrow._nullArrow[1].activeSelf);
	}

	[Fact]
	public void TabSetsItsToggleAndHighlight()
	{
		GameObject go = new GameObject("Tab");
		UIToggle toggle = go.AddComponent<UIToggle>();
		ArcanaListTab tab = go.AddComponent<ArcanaListTab>();
		tab.StartsActive(true);
		tab.SetDesign(ArcanaListTab.TabPos.Middle);
		Assert.True(toggle.startsActive);
		Assert.Equal("Com_tab12", go.transform.Find("_highLight").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void PopWritesLabelAndShadow()
	{
		EventPop pop = new GameObject("Pop").AddComponent<EventPop>();
		// SetMessage writes the shadow label, not only the main one.
		pop.SetMessage("Event");
		pop.SetDate("12/14");
		Assert.Equal("Event", pop.transform.Find("_mainLabelShadow").GetComponent<UILabel>().text);
		Assert.Equal("12/14", pop.transform.Find("_dateLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void BinderExtensionsActOnFoundObjectsAndIgnoreMissingNames()
	{
		GameObject root = new GameObject("Panel");
		ObjectBinder binder = root.AddComponent<ObjectBinder>();
		GameObject title = new GameObject("Title");
		title.transform.SetParent(root.transform);
		title.AddComponent<UILabel>();
		title.SetActive(false);

		binder.ActivateGameObject("Title");
		binder.SetUIText("Title", "Hello");
		// Names with no matching child are skipped without throwing.
		binder.SetUIText("Missing", "x");
		binder.ActivateGameObject("Missing", false);
		Assert.True(title.activeSelf);
		Assert.Equal("Hello", title.GetComponent<UILabel>().text);
	}

	[Fact]
	public void DownloadProgressTextFollowsItsRequest()
	{
		DownloadInfo info = new DownloadInfo();
		// Empty until a request is attached, after which the test polls until the text reads 100%.
		Assert.Equal(string.Empty, info.getProgressText);
		info.www = new WebClient(server.BaseUrl + "master/sameCharacter.json", null);
		FramesUntil(() => info.getProgressText == "100%");
	}

	[Fact]
	public void RecordingIsOffAndConvertEncodingKeepsAsciiOnly()
	{
		RecWrapper rec = new RecWrapper();
		Assert.False(rec.IsSupported());
		Assert.Equal("Hello", RecWrapper.ConvertEncoding("Hello", Encoding.UTF8));
		// A character outside ASCII becomes '?'.
		Assert.Equal("a?b", RecWrapper.ConvertEncoding("a\u00e9b", Encoding.UTF8));
	}

	[Fact]
	public void DebugGachaChoiceIsKeptByTheSingleInstance()
	{
		DebugGachaManager.Get().GachaEffectType = DebugGachaManager.GachaEffectDummy.Alchemy;
		Assert.Equal(DebugGachaManager.GachaEffectDummy.Alchemy, DebugGachaManager.Get()._gachaEffectType);
		// Puts the shared instance back to None so other tests start from it.
		DebugGachaManager.Get().GachaEffectType = DebugGachaManager.GachaEffectDummy.None;
	}

	[Fact]
	public void ASequenceMissingFromTheBuildLeavesNothingRunning()
	{
		// No Battle scene is in the build, and one frame later no Battle root exists.
		SequenceManager.ChangeSequence(SequenceManager.ChangePattern.Battle);
		Frames(1);
		Assert.Null(GameObject.Find("Battle"));
	}
}
