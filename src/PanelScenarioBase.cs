/*
 * Builds one story category's chapter list from the book data, and on a chapter tap rebuilds the
 * story list from the same data, with MenuType telling which list is live. Initialize must run
 * first, because it sets the list object and the category that every later step reads. Story taps
 * go to that list object; SetCurrentEffect opens a chapter, and Update notifies the list once the
 * effect's timer runs out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A category of the story book: its chapters, then a chapter's stories. A story tapped plays its
/// drama through the list, or shows its character.
/// </summary>
public class PanelScenarioBase : MonoBehaviour
{
	public enum MenuType
	{
		SelectChapter,
		SelectQuest,
	}

	[SerializeField] private GameObject _leftPages = null;		// the chapters
	[SerializeField] private GameObject _rightPages = null;		// the stories of the chapter
	[SerializeField] private GameObject _scrollBar = null;
	[SerializeField] private GameObject _currentEffect = null;

	private PanelScenarioStoryList _list;
	private PanelScenario.ScenarioType _type;
	private List<StoryInfo> _stories = new List<StoryInfo>();
	private MenuType _menuType = MenuType.SelectChapter;
	private float _effectTime;

	public void Initialize( PanelScenarioStoryList list, PanelScenario.ScenarioType type )
	{
		_list = list;
		_type = type;
		_currentEffect.SetActive( false );
		// Distinct keeps the order in which chapters first appear in the book, so a chapter with
		// many stories still gets one row.
		foreach ( int chapter in DataManager.story.book.Where( s => s.type == type ).Select( s => s.chapter ).Distinct() ) {
			AddRow( _leftPages, "Chapter" + chapter, "第" + chapter + "章" );
		}
		ResetPanel();
	}

	private static void AddRow( GameObject parent, string name, string text )
	{
		UILabel label = NGUITools.AddChild<UILabel>( parent );
		label.name = name;
		label.text = text;
	}

	public MenuType GetMenuType()
	{
		return _menuType;
	}

	public void ResetPanel()
	{
		_menuType = MenuType.SelectChapter;
		_rightPages.SetActive( false );
	}

	public void Back()
	{
		ResetPanel();
	}

	public void HideScrollBar()
	{
		_scrollBar.SetActive( false );
	}

	public void HideLeftPages( bool hide )
	{
		_leftPages.SetActive( !hide );
	}

	/// <summary>
	/// The cleared story's chapter opens and the story shines; when that ends, the list is told.
	/// </summary>
	public void SetCurrentEffect()
	{
		StoryInfo clear = DataManager.story.clear;
		// With no cleared story, chapter 1 is opened.
		OnSelectChapter( clear != null ? clear.chapter : 1 );
		_currentEffect.SetActive( true );
		_effectTime = 0.5f;
	}

	private void Update()
	{
		// The timer counts only while the effect shows, and the effect is hidden in the same step,
		// so the message goes out once.
		if ( _currentEffect.activeSelf && ( _effectTime -= Time.deltaTime ) <= 0f ) {
			_currentEffect.SetActive( false );
			_list.SendMessage( "OnEndCurrentEffect" );
		}
	}

	private void OnSelectChapter( int chapter )
	{
		// Destroy takes effect at the end of the frame, so the old rows sit beside the new ones
		// until then.
		foreach ( Transform row in _rightPages.transform ) {
			Destroy( row.gameObject );
		}
		_stories = DataManager.story.book.Where( s => s.type == _type && s.chapter == chapter ).ToList();
		// Each row's name carries its index into _stories, which OnSelectStory reads back.
		for ( int i = 0; i < _stories.Count; ++i ) {
			AddRow( _rightPages, "Story" + i, _stories[ i ].title );
		}
		_rightPages.SetActive( true );
		_menuType = MenuType.SelectQuest;
	}

	private void OnSelectStory( int index )
	{
		// Taps before a chapter is open, with an index out of range, or during the list's effect
		// are dropped.
		if ( _menuType != MenuType.SelectQuest || index < 0 || index >= _stories.Count || _list.IsEffectPlaying() ) return;
		SoundManager.GetSePlayer().PlaySE( "SE_FIX" );
		StoryInfo story = _stories[ index ];
		switch ( _type ) {
		case PanelScenario.ScenarioType.Character:
			CardInfo card = System.Array.Find( DataManager.user.player.card, c => c.ID == story.cid );
			// A character the player does not hold is shown from a new CardInfo that carries only
			// the story's id and the character reward type.
			_list.SetCharaInfo( card ?? new CardInfo { ID = story.cid, type = MasterDataTable.CommonRewardType.character } );
			break;
		case PanelScenario.ScenarioType.Event:
		case PanelScenario.ScenarioType.Collaboration:
		case PanelScenario.ScenarioType.CollaboStory:
			_list.PlayEventDrama( story.event_id, story.mode );
			break;
		default:
			// All other categories play the story's quest drama, or its newcomer section when
			// flagged.
			if ( story.newcomer ) {
				_list.PlayNewComerDrama( story.quest_id );
			} else {
				_list.PlayQuestDrama( story.quest_id );
			}
			break;
		}
	}
}
