using UnityEngine;

/// <summary>
/// The option screen: a panel per tab, the one of the last visit first; its back button and the
/// back key leave to the map.
/// </summary>
public class SeqOption : MonoBehaviour
{
	private static int _selectedTab;		// the tab shown when the screen opens again

	[SerializeField] private PanelItemList _panelItemList = null;
	[SerializeField] private UIButton _backButton = null;
	[SerializeField] private GameObject _sideCover = null;

	public static void ClearStaticValues()
	{
		_selectedTab = 0;
	}

	private void Start()
	{
		_sideCover.SetActive( false );
		ShowTab( _selectedTab );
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
		get { return new GameObject[] { _panelItemList.gameObject }; }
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
		_selectedTab = tab;
		for ( int i = 0; i < Panels.Length; ++i ) {
			Panels[ i ].SetActive( i == tab );
		}
		if ( tab == 0 ) {
			_panelItemList.InitItemList();
		}
	}

	private void OnClickBack()
	{
		if ( _backButton.isEnabled && _backButton.gameObject.activeSelf ) {
			SoundManager.GetSePlayer().PlaySE( "SE_CANCEL" );
			SequenceManager.ChangeSequence( "Map" );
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
