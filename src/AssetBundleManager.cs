/*
 * Queues bundle requests, and while none is in flight Update starts the queued one with the lowest
 * ePriority value. Process downloads the file into the documents folder if it is absent, Load
 * turns it into an object stored by the request's name, and Finish removes the request so the next
 * can start. _current and _routine mark the request in flight; CancelRequestAll clears them with
 * the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads asset bundle files from the server into the documents folder and loads them, one
/// request at a time, the highest priority first. Loaded objects are kept by name.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
	public enum ePriority
	{
		High,
		Normal,
		Low,
	}

	public enum ErrorHandleMode
	{
		QueryRetry,
		TutorialForceRetry,
	}

	private class Request
	{
		public Type type;
		public string path;
		public string name;
		public ePriority priority;
		public bool load;
	}

	private static AssetBundleManager _instance;

	private readonly List<Request> _requests = new List<Request>();
	private readonly Dictionary<string, List<UnityEngine.Object>> _objects = new Dictionary<string, List<UnityEngine.Object>>();
	private Request _current;
	private Coroutine _routine;
	private ErrorHandleMode _errorMode = ErrorHandleMode.QueryRetry;

	/// <summary>
	/// The one manager; made again when there is none or the engine was reset.
	/// </summary>
	public static AssetBundleManager Get()
	{
		if ( _instance == null ) {
			_instance = new GameObject( "AssetBundleManager" ).AddComponent<AssetBundleManager>();
		}
		return _instance;
	}

	public void LoadRequest( Type type, string path, string name )
	{
		LoadRequest( type, path, name, ePriority.Normal, false, false );
	}

	public void LoadRequest( Type type, string path, string name, ePriority priority, bool a, bool b )
	{
		// Only a missing object queues a load; a name already holding an object of this type is
		// not loaded again.
		if ( GetObject( type, name ) == null ) {
			Add( type, path, name, priority, true );
		}
	}

	public void DownloadRequest( Type type, string path, string name, ePriority priority, bool a )
	{
		// Queues the download without loading; since load is part of Add's duplicate check, this
		// stays apart from a load request for the same file.
		Add( type, path, name, priority, false );
	}

	public UnityEngine.Object GetObject( Type type, string name )
	{
		List<UnityEngine.Object> list;
		if ( name != null && _objects.TryGetValue( name, out list ) ) {
			foreach ( UnityEngine.Object obj in list ) {
				// The obj != null check skips entries whose Unity object was destroyed; the first
				// entry of a matching type wins.
				if ( type.IsInstanceOfType( obj ) && obj != null ) {
					return obj;
				}
			}
		}
		return null;
	}

	public UnityEngine.Object GetObject( Type type, string name, object option )
	{
		return GetObject( type, name );
	}

	public bool isLoadRequestFile()
	{
		return _requests.Count > 0;
	}

	public int GetLoadRequestNum()
	{
		return _requests.Count;
	}

	public void CancelRequestAll()
	{
		_requests.Clear();
		if ( _routine != null ) {
			StopCoroutine( _routine );
		}
		_routine = null;
		_current = null;
	}

	public void SetDownloadErrorHandle( ErrorHandleMode mode )
	{
		_errorMode = mode;
	}

	private void Add( Type type, string path, string name, ePriority priority, bool load )
	{
		foreach ( Request r in _requests ) {
			// A request equal in path, name, type and load is already queued, so the new one is
			// dropped and the earlier priority stands.
			if ( r.path == path && r.name == name && r.type == type && r.load == load ) {
				return;
			}
		}
		_requests.Add( new Request { type = type, path = path, name = name, priority = priority, load = load } );
	}

	private void Update()
	{
		if ( _current != null || _requests.Count == 0 ) {
			return;
		}
		Request next = _requests[ 0 ];
		foreach ( Request r in _requests ) {
			// Strict less-than keeps the earliest of equal priority: with Normal, High, High
			// queued, the High at index 1 is picked.
			if ( r.priority < next.priority ) {
				next = r;
			}
		}
		_current = next;
		_routine = StartCoroutine( Process( next ) );
	}

	private IEnumerator Process( Request req )
	{
		string file = Path.Combine( FileLoader.GetDocumentsPath(), req.path, req.name + ".unity3d" );
		// Loops until the file exists: under QueryRetry a failed download waits for the player's
		// answer, while under TutorialForceRetry it tries again at once with no window.
		while ( !File.Exists( file ) ) {
			// The URL drops a leading "Bundle/": path "Bundle/ui" and name "a" fetch BaseURL +
			// "bundle/ui/a.unity3d" but save to documents/Bundle/ui/a.unity3d.
			string dir = req.path.StartsWith( "Bundle/" ) ? req.path.Substring( "Bundle/".Length ) : req.path;
			WWW www = new WWW( DataManager.accessor.provider.BaseURL + "bundle/" + dir + "/" + req.name + ".unity3d" );
			yield return www;
			if ( www.error == null ) {
				Directory.CreateDirectory( Path.GetDirectoryName( file ) );
				File.WriteAllBytes( file, www.bytes );
				break;
			}
			Debug.LogWarning( "Download failed: " + www.url + " (" + www.error + ")" );
			if ( _errorMode == ErrorHandleMode.QueryRetry ) {
				// 0 while the window is open, 1 to retry, 2 to give up.
				int answer = 0;
				SystemWindow.SetErrorWindow( retry => answer = retry ? 1 : 2, "下載失敗。\n要重試嗎？", "重試", "取消" );
				yield return new WaitUntil( () => answer != 0 );
				if ( answer == 2 ) {
					// Giving up ends the request without loading, so GetObject keeps returning
					// null for that name.
					Finish( req );
					yield break;
				}
			}
		}
		if ( req.load ) {
			Load( req, file );
		}
		Finish( req );
	}

	private void Finish( Request req )
	{
		_requests.Remove( req );
		if ( _current == req ) {
			_current = null;
			_routine = null;
		}
	}

	/// <summary>
	/// Text assets get the file's bytes; art and audio are blank placeholders; a prefab comes from Resources.
	/// </summary>
	private void Load( Request req, string file )
	{
		UnityEngine.Object obj = null;
		if ( req.type == typeof( TextAsset ) ) {
			obj = new TextAsset( File.ReadAllText( file ) );
		}
		else if ( req.type == typeof( Texture2D ) || req.type == typeof( Sprite ) || req.type == typeof( AudioClip ) ) {
			obj = (UnityEngine.Object)Activator.CreateInstance( req.type );
		}
		else if ( req.type == typeof( GameObject ) ) {
			obj = Resources.Load( req.path + "/" + req.name, typeof( GameObject ) );
		}
		if ( obj == null ) {
			return;
		}
		obj.name = req.name;
		List<UnityEngine.Object> list;
		if ( !_objects.TryGetValue( req.name, out list ) ) {
			_objects[ req.name ] = list = new List<UnityEngine.Object>();
		}
		// One object per type is kept under a name: a new load replaces a stored object of the
		// same runtime type and clears destroyed ones.
		list.RemoveAll( o => o == null || o.GetType() == obj.GetType() );
		list.Add( obj );
	}
}
