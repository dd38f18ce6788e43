using System;
using UnityEngine;

/// <summary>
/// Restores the rune set of a fusion that ended before it was sent, then reports whether the
/// fusion's result should be shown.
/// </summary>
public class SeqRestoreSetRune : MonoBehaviour
{
	private GameObject _dialogParent;

	public void Initialize( GameObject dialogParent )
	{
		_dialogParent = dialogParent;
	}

	/// <summary>
	/// Asks the player, restores on the server, and calls back true when the rune set was restored.
	/// </summary>
	public void StartSeq( Action<bool> onEnd )
	{
		GameObject prefab = Resources.Load( "2D/Prefab/Common/Panel_Common" ) as GameObject;
		PanelCommonDialog dialog = NGUITools.AddChild( _dialogParent, prefab ).GetComponent<PanelCommonDialog>();
		dialog.SetCommonDialog( ( bool ok ) => {
			dialog.Dismiss( true );
			if ( !ok ) {
				onEnd( false );
				return;
			}
			SequenceManager.ShowProgressIcon( true );
			DataManager.accessor.restoreSetRune( ( DP_RESULT result ) => {
				SequenceManager.ShowProgressIcon( false );
				onEnd( result == DP_RESULT.OK );
			} );
		}, PanelCommonDialog.TitleType.None, string.Empty, "上次的符文設定尚未完成。\n要恢復嗎？", true, true, false );
		dialog.SetOKButtonTxt( "恢復" );
		dialog.SetCancelButtonTxt( "取消" );
	}
}
