/*
 * A Runner object, made on first need, carries out a requested change in its Update. It loads the
 * scene of that name, then finds the type Seq plus that name by reflection and adds it to a fresh
 * root object. Pending work and the progress icon flag decide whether the back key is reported.
 * Error windows go on to SystemWindow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs one sequence (screen) at a time: a root object named after it, carrying Seq&lt;name&gt;.
/// Changes and transitions take effect on the next frame.
/// </summary>
public static class SequenceManager
{
	public enum ChangePattern
	{
		Battle,
	}

	public static readonly string _playerPrefsSequenceMapV3 = "SequenceMapV3";

	private static GameObject _sequence;
	private static string _lastSequenceName = string.Empty;
	/// <summary>
	/// null while no change waits; the first request wins, except a ReturnToTitle exception, which
	/// overwrites it.
	/// </summary>
	private static string _nextSequence;
	private static List<Action> _transitionCallbacks = new List<Action>();
	/// <summary>
	/// Only a flag here; while set, PollBackButton(true) reports nothing.
	/// </summary>
	private static bool _progressIcon;
	private static Runner _runner;

	private class Runner : MonoBehaviour
	{
		/// <summary>
		/// The exception watch exists only once Run has made the Runner, so exceptions before the
		/// first ChangeSequence, StartTransition or ShowTouchPlease call are not seen.
		/// </summary>
		private void Awake()
		{
			Application.logMessageReceived += OnLog;
		}

		private void OnDestroy()
		{
			Application.logMessageReceived -= OnLog;
		}

		// A thrown Exception("ReturnToTitle") leads back to the title.
		private void OnLog( string condition, string stackTrace, LogType type )
		{
			if ( type == LogType.Exception && condition == "Exception: ReturnToTitle" ) {
				_progressIcon = false;
				_nextSequence = "Title";
			}
		}

		private void Update()
		{
			if ( _nextSequence != null ) {
				// Cleared before Change so that a ChangeSequence made from the new sequence's
				// Awake, which runs inside AddComponent, is accepted instead of ignored.
				string name = _nextSequence;
				_nextSequence = null;
				Change( name );
			}
			// Copied and cleared first, so a callback that queues another transition adds it for
			// the next frame instead of altering the list being walked.
			Action[] callbacks = _transitionCallbacks.ToArray();
			_transitionCallbacks.Clear();
			foreach ( Action callback in callbacks ) {
				callback();
			}
		}
	}

	private static void Run()
	{
		// Unity's == makes a destroyed Runner compare equal to null, so a new one is made then.
		if ( _runner == null ) {
			GameObject go = new GameObject( "SequenceManager" );
			_runner = go.AddComponent<Runner>();
		}
	}

	public static void ChangeSequence( string name )
	{
		ChangeSequence( name, TransitionType.Fade );
	}

	/// <summary>
	/// A request while another change waits is ignored.
	/// </summary>
	public static void ChangeSequence( string name, TransitionType transitionType )
	{
		Run();
		if ( _nextSequence == null ) {
			_nextSequence = name;
		}
	}

	public static void ChangeSequence( ChangePattern pattern )
	{
		ChangeSequence( pattern.ToString() );
	}

	private static void Change( string name )
	{
		// The sequence left, even one this source lacks.
		_lastSequenceName = SceneManager.GetActiveScene().name;
		if ( _sequence != null ) {
			UnityEngine.Object.Destroy( _sequence );
			_sequence = null;
		}

		SceneManager.LoadScene( name );
		// Only the assembly holding SequenceManager is searched; "Option" finds SeqOption.
		Type type = typeof( SequenceManager ).Assembly.GetType( "Seq" + name );
		if ( type == null || !typeof( MonoBehaviour ).IsAssignableFrom( type ) ) {
			Debug.Log( "The " + name + " sequence is not in this build" );
			return;
		}
		_sequence = new GameObject( name );
		_sequence.AddComponent( type );
	}

	public static string GetLastSequenceName()
	{
		return _lastSequenceName;
	}

	public static void StartTransition( TransitionType type, Action callback )
	{
		Run();
		_transitionCallbacks.Add( callback );
	}

	public static void FinishTransition()
	{
	}

	public static LoadingTransition.TransitionState GetTransitionState()
	{
		// FadeOut while a change or callback is pending, Max when idle; PollBackButton treats
		// anything but Max as busy.
		return ( _nextSequence != null || _transitionCallbacks.Count > 0 ) ? LoadingTransition.TransitionState.FadeOut : LoadingTransition.TransitionState.Max;
	}

	public static void ShowProgressIcon()
	{
		ShowProgressIcon( true );
	}

	public static void ShowProgressIcon( bool show )
	{
		_progressIcon = show;
	}

	public static void ShowProgressIconNonBlock( bool show )
	{
		_progressIcon = show;
	}

	/// <summary>
	/// The prompt to touch the screen, shown or hidden.
	/// </summary>
	public static void ShowTouchPlease( bool show )
	{
		Run();
		Transform prompt = _runner.transform.Find( "TouchPlease" );
		if ( prompt == null ) {
			UILabel label = NGUITools.AddChild<UILabel>( _runner.gameObject );
			label.name = "TouchPlease";
			label.text = "請觸碰畫面";
			prompt = label.transform;
		}
		prompt.gameObject.SetActive( show );
	}

	public static bool IsTutorial()
	{
		return TutorialManager.IsTutorial();
	}

	public static bool PollBackButton()
	{
		return PollBackButton( true );
	}

	/// <summary>
	/// The back key of this frame; with checkBusy, not while a transition or the progress icon runs.
	/// </summary>
	public static bool PollBackButton( bool checkBusy )
	{
		// Example: after ChangeSequence("Map") this frame, _nextSequence is set, the state is
		// FadeOut, and Escape is ignored until the Runner's Update runs the change.
		if ( checkBusy && ( _progressIcon || GetTransitionState() != LoadingTransition.TransitionState.Max ) ) {
			return false;
		}
		return Input.GetKeyDown( KeyCode.Escape );
	}

	public static void SetErrorWindow( Action<bool> callback, string message )
	{
		SetErrorWindow( callback, message, "OK", null, false );
	}

	public static void SetErrorWindow( Action<bool> callback, string message, string ok, string cancel )
	{
		SetErrorWindow( callback, message, ok, cancel, false );
	}

	public static void SetErrorWindow( Action<bool> callback, string message, string ok, string cancel, bool isTop )
	{
		SystemWindow.SetErrorWindow( callback, message, ok, cancel, isTop );
	}

	public static void SetErrorWindow( Action<bool> callback, string message, string ok, string cancel, string title, string webText, string webUrl, bool isTop )
	{
		SystemWindow.SetErrorWindow( callback, message, ok, cancel, title, webText, webUrl, isTop );
	}
}
