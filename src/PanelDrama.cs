using UnityEngine;

/// <summary>
/// The story book's drama viewer: plays a drama script (Data/Drama/quest&lt;id&gt; or
/// event&lt;id&gt;, in the tutorial dialog's format) on its dialog; taps move it on.
/// </summary>
public class PanelDrama : MonoBehaviour
{
	[SerializeField] private PanelTutorialDialog _dialog = null;

	/// <summary>
	/// A quest's drama; the new players' one is its "newcomer" section.
	/// </summary>
	public void PlayQuestDrama( int questID, bool isNewComer )
	{
		Play( "quest" + questID, isNewComer ? "newcomer" : "1" );
	}

	/// <summary>
	/// An event's drama; the mode is its section.
	/// </summary>
	public void PlayEventDrama( int eventID, int mode )
	{
		Play( "event" + eventID, mode.ToString() );
	}

	private void Play( string script, string section )
	{
		gameObject.SetActive( true );
		TextAsset text = Resources.Load<TextAsset>( "Data/Drama/" + script );
		_dialog.LoadDramaData( text != null ? text.text : string.Empty, section );
		_dialog.SetPlayerName();
		_dialog.StartEvent( gameObject );
	}

	public bool IsDramaDone()
	{
		return _dialog.IsEnd();
	}

	public void ExitEvent()
	{
		_dialog.HidePanel();
	}
}
