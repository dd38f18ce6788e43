using UnityEngine;

/// <summary>
/// The option screen: a panel per tab, the one of the last visit first; its back button and the
/// back key leave to the map.
/// </summary>
public class SeqOption : MonoBehaviour
{
	private static int _selectedTab;		// the tab shown when the screen opens again
	private static PanelScenario.ScenarioType _scenarioType;	// the story book's category chosen last

	[SerializeField] private Camera _uiCamera = null;
	[SerializeField] private GameObject _root3D = null;
	[SerializeField] private PanelItemList _panelItemList = null;
	[SerializeField] private PanelScenarioStoryList _panelScenarioStoryList = null;
	[SerializeField] private PanelBook _panelBook = null;
	[SerializeField] private PanelDmmMobileID _panelDmmMobileID = null;
	[SerializeField] private UIButton _backButton = null;
	[SerializeField] private GameObject _sideCover = null;

	public static void ClearStaticValues()
	{
		_selectedTab = 0;
		_scenarioType = PanelScenario.ScenarioType.MainStory;
	}

	private void Awake()
	{
		foreach ( GameObject panel in Panels ) {
			panel.SetActive( false );
		}
	}

	private void Start()
	{
		_sideCover.SetActive( false );
		StoryInfo clear = DataManager.story.clear;
		if ( clear == null ) {
			ShowTab( _selectedTab );
			return;
		}
		// After a story quest is cleared, the book opens on it with the clear effect; the tabs wait.
		_selectedTab = 1;
		_scenarioType = clear.type;
		_panelItemList.gameObject.SetActive( false );
		EnableBackButton( false );
		_panelScenarioStoryList.SetQuestClearEffect( clear.type, this, _panelBook );
		_panelScenarioStoryList.StartClearEffect();
		DataManager.story.clear = null;
	}

	private void Update()
	{
		if ( SequenceManager.PollBackButton() ) {
			OnClickBack();
		}
	}

	// The panels by tab.
	private GameObject[] Panels
	{
		get { return new GameObject[] { _panelItemList.gameObject, _panelScenarioStoryList.gameObject, _panelDmmMobileID.gameObject }; }
	}

	private void OnClickTab( int tab )
	{
		if ( tab >= 0 && tab < Panels.Length && _backButton.isEnabled ) {
			SoundManager.GetSePlayer().PlaySE( "SE_TOUCH" );
			ShowTab( tab );
		}
	}

	private void ShowTab( int tab )
	{
		// A password left half set is dropped with its tab.
		if ( _panelDmmMobileID.IsInProgress() ) {
			_panelDmmMobileID.CancelIssue();
		}
		_selectedTab = tab;
		for ( int i = 0; i < Panels.Length; ++i ) {
			Panels[ i ].SetActive( i == tab );
		}
		if ( tab == 0 ) {
			_panelItemList.InitItemList();
		} else if ( tab == 1 ) {
			_panelScenarioStoryList.InitScenario( _uiCamera, this, _panelBook, _scenarioType, _root3D );
			_panelScenarioStoryList.SetCategory( _scenarioType );
		} else if ( tab == 2 ) {
			_panelDmmMobileID.Initialize();
		}
	}

	// A category of the story book.
	private void OnClickCategory( PanelScenario.ScenarioType type )
	{
		if ( _selectedTab == 1 && !_panelScenarioStoryList.IsEffectPlaying() ) {
			_scenarioType = type;
			_panelScenarioStoryList.ChangeScenario( type );
			_panelScenarioStoryList.SetCategory( type );
		}
	}

	private void OnClickBack()
	{
		if ( _backButton.isEnabled && _backButton.gameObject.activeSelf ) {
			SoundManager.GetSePlayer().PlaySE( "SE_CANCEL" );
			// In the book, a chapter's stories go back to the chapters first.
			if ( _selectedTab == 1 && _panelScenarioStoryList.GetMenuType() == PanelScenarioBase.MenuType.SelectQuest ) {
				_panelScenarioStoryList.Back();
			} else {
				SequenceManager.ChangeSequence( "Map" );
			}
		}
	}

	public void EnableBackButton( bool enable )
	{
		_backButton.isEnabled = enable;
	}

	public void HideBackButton( bool hide )
	{
		_backButton.gameObject.SetActive( !hide );
	}

	public void SetSideCover( bool active )
	{
		_sideCover.SetActive( active );
	}
}
