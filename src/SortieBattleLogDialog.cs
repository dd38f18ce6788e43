/*
 * Fills a sortie's battle log from the numbers passed to Initialize, adding the grade's particles
 * and one label per character under the list object. The close button plays the cancel sound, then
 * calls whatever handler SetCloseButtonHandler last stored.
 */
using System;
using UnityEngine;

/// <summary>
/// The sortie's battle log: the totals, the grade (with its particles from S up) and each
/// character's damage. Its close button calls back the handler set.
/// </summary>
public class SortieBattleLogDialog : MonoBehaviour
{
	[SerializeField] private UILabel _title = null;
	[SerializeField] private UILabel _totals = null;
	[SerializeField] private UILabel _grade = null;
	[SerializeField] private GameObject _charaList = null;

	private Action _onClose;

	public void Initialize( int totalDamage, int chainCount, SortieEvaluation evaluation, SortieCharaInfo[] charaInfos,
							SortieInfo.ThemeSetting themeSetting, GameObject particleIn, GameObject particleLoop )
	{
		_title.text = themeSetting != null ? themeSetting.name : string.Empty;
		// "#,0" groups thousands, so 1234567 shows as 1,234,567.
		_totals.text = "總傷害 " + totalDamage.ToString( "#,0" ) + "　連勝 " + chainCount;
		_grade.text = evaluation.ToString();
		// This compares enum values, so every grade whose value is at least S's gets both
		// particles.
		if ( evaluation >= SortieEvaluation.S ) {
			NGUITools.AddChild( _grade.cachedGameObject, particleIn ).SetActive( true );
			NGUITools.AddChild( _grade.cachedGameObject, particleLoop ).SetActive( true );
		}
		// A null charaInfos adds no lines.
		for ( int i = 0; charaInfos != null && i < charaInfos.Length; ++i ) {
			UILabel line = NGUITools.AddChild<UILabel>( _charaList );
			line.name = "Chara" + i;
			line.text = charaInfos[ i ].name + " " + charaInfos[ i ].damage.ToString( "#,0" );
		}
	}

	public void SetCloseButtonHandler( Action onClose )
	{
		_onClose = onClose;
	}

	public void OnClickClose()
	{
		SoundManager.GetSePlayer().PlaySE( "SE_CANCEL" );
		// With no handler set, closing only plays the sound.
		if ( _onClose != null ) {
			_onClose();
		}
	}
}
