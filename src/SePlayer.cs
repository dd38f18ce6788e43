using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects and voices (silently): keeps the names played, in order.
/// </summary>
public class SePlayer
{
	/// <summary>
	/// A voice being played: it lasts VoiceSeconds unless stopped.
	/// </summary>
	public class SEPoolCtrl
	{
		public const float VoiceSeconds = 2f;

		public readonly string name;
		private readonly float _start = Time.time;
		private bool _stopped;
		internal bool autoDestroy = true;
		internal bool destroyed;

		public SEPoolCtrl( string voice )
		{
			name = voice;
		}

		public bool isPlay()
		{
			return !_stopped && Time.time - _start < VoiceSeconds;
		}

		public void Stop()
		{
			_stopped = true;
		}

		/// <summary>
		/// With auto destroy on, the control goes when the voice ends; off, it waits for ReqDestroy.
		/// </summary>
		public void AutoDestroy( bool on )
		{
			autoDestroy = on;
		}

		public void ReqDestroy()
		{
			_stopped = true;
			destroyed = true;
		}
	}

	public List<string> played = new List<string>();
	public bool loaded;
	public float volume = 1f;
	public float voiceVolume = 1f;
	private List<SEPoolCtrl> _voices = new List<SEPoolCtrl>();

	public List<string> looping = new List<string>();

	public void PlaySE( string name )
	{
		played.Add( name );
	}

	/// <summary>
	/// A looping sound goes on until Stop.
	/// </summary>
	public void PlaySE( string name, float volume, bool loop )
	{
		played.Add( name );
		if ( loop ) {
			looping.Add( name );
		}
	}

	public void Stop( string name )
	{
		looping.Remove( name );
	}

	/// <summary>
	/// A voice whose clip the asset bundles have loaded; null for one not loaded.
	/// </summary>
	public SEPoolCtrl PlayVoice( string name, Vector3 position )
	{
		if ( AssetBundleManager.Get().GetObject( typeof( AudioClip ), name ) == null ) {
			return null;
		}
		played.Add( name );
		_voices.RemoveAll( v => v.destroyed || v.autoDestroy && !v.isPlay() );
		SEPoolCtrl voice = new SEPoolCtrl( name );
		_voices.Add( voice );
		return voice;
	}

	/// <summary>
	/// Stops every voice of that name still playing.
	/// </summary>
	public void StopVoice( string name )
	{
		foreach ( SEPoolCtrl voice in _voices ) {
			if ( voice.name == name ) {
				voice.Stop();
			}
		}
	}

	public void finishLoadSEData()
	{
		loaded = true;
	}
}
