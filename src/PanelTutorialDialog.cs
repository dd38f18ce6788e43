using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a section of a drama script line by line. A script is a text of sections, each begun by
/// a line "[name]"; a line "#Command" sends Command to the event's object as SequenceCommand, and
/// "#wait Command" also pauses the drama until ResumeTutorialEvent. Other lines are text, shown
/// one a tap (OnClickNext); "{name}" stands for the hero's name.
/// </summary>
public class PanelTutorialDialog : MonoBehaviour
{
	[SerializeField]
	private GameObject _panel;
	[SerializeField]
	private UILabel _text;

	private List<string> _lines = new List<string>();
	private int _next;
	private GameObject _target;
	private bool _waiting;
	private bool _started;
	private bool _loaded;
	private string _line = string.Empty;

	public void LoadDramaData( string text, string section )
	{
		_lines.Clear();
		_next = 0;
		_started = false;
		_loaded = true;
		bool inSection = false;
		foreach ( string raw in text.Split( '\n' ) ) {
			string line = raw.Trim();
			if ( line.StartsWith( "[" ) && line.EndsWith( "]" ) ) {
				inSection = ( line == "[" + section + "]" );
			} else if ( inSection && line.Length > 0 ) {
				_lines.Add( line );
			}
		}
	}

	/// <summary>
	/// The drama's pictures are placeholders, ready once the script is loaded.
	/// </summary>
	public bool IsTextureReady()
	{
		return _loaded;
	}

	public void StartEvent( GameObject target )
	{
		_target = target;
		_started = true;
		_waiting = false;
		PlayOn();
	}

	public void HidePanel()
	{
		_panel.SetActive( false );
	}

	/// <summary>
	/// The line shown takes the name just given.
	/// </summary>
	public void SetPlayerName()
	{
		_text.text = _line.Replace( "{name}", DataManager.user.player.heroName );
	}

	public void ResumeTutorialEvent()
	{
		_waiting = false;
		PlayOn();
	}

	/// <summary>
	/// True once every line has been shown and tapped away.
	/// </summary>
	public bool IsEnd()
	{
		return _started && !_waiting && _next >= _lines.Count && !_panel.activeSelf;
	}

	public void OnClickNext()
	{
		if ( _started && !_waiting ) {
			PlayOn();
		}
	}

	// Runs the commands up to the next text line, which it shows, or up to a pause.
	private void PlayOn()
	{
		while ( _next < _lines.Count ) {
			string line = _lines[ _next++ ];
			if ( !line.StartsWith( "#" ) ) {
				_panel.SetActive( true );
				_line = line;
				SetPlayerName();
				return;
			}
			string command = line.Substring( 1 ).Trim();
			_waiting = command.StartsWith( "wait " );
			_target.SendMessage( "SequenceCommand", _waiting ? command.Substring( 5 ).Trim() : command );
			if ( _waiting ) {
				return;
			}
		}
		_panel.SetActive( false );
	}
}
