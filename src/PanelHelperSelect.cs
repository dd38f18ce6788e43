using System;
using UnityEngine;

/// <summary>
/// The helpers offered for a quest; each one tapped is handed back.
/// </summary>
public class PanelHelperSelect : MonoBehaviour
{
	[SerializeField] private GameObject _helperList = null;

	private HelperData[] _helpers;
	private Action<HelperData> _onSelect;

	public void Initialize( HelperData[] helpers, Action<HelperData> onSelect )
	{
		_helpers = helpers;
		_onSelect = onSelect;
		for ( int i = 0; i < helpers.Length; ++i ) {
			UILabel label = NGUITools.AddChild<UILabel>( _helperList );
			label.name = "Helper" + i;
			label.text = helpers[ i ].name + " Lv" + helpers[ i ].lv;
		}
	}

	private void OnSelectHelper( int idx )
	{
		if ( idx >= 0 && idx < _helpers.Length ) {
			_onSelect( _helpers[ idx ] );
		}
	}
}
