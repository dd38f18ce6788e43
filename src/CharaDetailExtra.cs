using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The extra part of a card's detail: its voice button opens the list of the character's lines.
/// The list closes with its close button or the back key.
/// </summary>
public class CharaDetailExtra : MonoBehaviour
{
	[SerializeField] private GameObject _nullVoicePanel = null;

	private CardInfo _card;
	private PanelVoiceSelect _voicePanel;

	public void SetCard( CardInfo card )
	{
		_card = card;
		if ( _voicePanel != null ) {
			_voicePanel.Dismiss();
		}
	}

	/// <summary>
	/// The numbers of the character's other skills' voices.
	/// </summary>
	public List<int> GetSkillVoiceList()
	{
		charaParameter chara = DataManager.chara.get( CharaId );
		return new List<int>( chara != null ? chara.extra_skill : new int[0] );
	}

	// The card's character: the one it was made from, if any.
	private int CharaId
	{
		get { int src = DataManager.chara.getSrcCharaId( _card.ID ); return src > 0 ? src : _card.ID; }
	}

	/// <summary>
	/// A card that is not the player's own.
	/// </summary>
	public bool IsHelper()
	{
		return DataManager.user.player.GetCardInfoByIndex( _card.idx ) == null;
	}

	public void StopSkillVoice()
	{
		charaParameter chara = DataManager.chara.get( CharaId );
		if ( chara != null ) {
			SoundManager.GetSePlayer().StopVoice( chara.SkillVoice );
		}
	}

	private void OnClickVoice()
	{
		if ( _voicePanel == null ) {
			GameObject go = NGUITools.AddChild( _nullVoicePanel, Resources.Load<GameObject>( "2D/Prefab/Party/Ver3/Panel_VoiceSelect" ) );
			_voicePanel = go.GetComponent<PanelVoiceSelect>();
			_voicePanel._tween.onFinished.Add( new EventDelegate( _voicePanel.OnFinishTween ) );
			_voicePanel._tweenPrereq.onFinished.Add( new EventDelegate( _voicePanel.OnFinishTweenPrereqInfo ) );
		}
		SoundManager.GetSePlayer().PlaySE( "SE_TOUCH" );
		_voicePanel.Initialize( this, CharaId );
		_voicePanel.BringIn();
	}

	private void OnClickVoiceClose()
	{
		if ( _voicePanel != null && _voicePanel.IsWindowOpen() ) {
			_voicePanel.Dismiss();
		}
	}

	private void Update()
	{
		if ( _voicePanel != null && _voicePanel.IsWindowOpen() && Input.GetKeyDown( KeyCode.Escape ) ) {
			_voicePanel.Dismiss();
		}
	}
}
