/*
 * Update2 is meant to be called repeatedly until it returns Done, doing one step per call. For
 * each table in order, it either reuses the saved .dat file or starts a download. Later calls poll
 * that download, save its text, then parse it into DataManager through Load. _table and _client
 * carry the progress between calls.
 */
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Downloads the master tables into the documents folder and loads them, one work per Update2
/// call; then asks for the common text bundles (tips, story).
/// </summary>
public class SettingFiles
{
	public enum State2
	{
		Working,
		Done,
	}

	/// <summary>
	/// Worked in this order; FinishWorkNum ends at 4, one per table plus the bundle request.
	/// </summary>
	private static readonly string[] _tables = new string[] { "charaParameter", "HomeDesc", "sameCharacter" };

	private bool _forceDownload;
	private int _table;
	private WebClient _client;
	private bool _commonRequested;

	public int FinishWorkNum { get; private set; }

	/// <summary>
	/// forceDownload downloads even the tables already saved.
	/// </summary>
	public SettingFiles( bool forceDownload )
	{
		_forceDownload = forceDownload;
	}

	public State2 Update2()
	{
		if ( _table < _tables.Length ) {
			string name = _tables[ _table ];
			string file = Path.Combine( FileLoader.GetDocumentsPath(), name + ".dat" );
			if ( _client == null ) {
				// Example: without forceDownload and with charaParameter.dat saved, no client is
				// made and the file is loaded in this same call.
				if ( _forceDownload || !File.Exists( file ) ) {
					_client = new WebClient( DataManager.accessor.provider.BaseURL + "master/" + name + ".json", null );
					return State2.Working;
				}
			} else {
				if ( !_client.www.isDone ) {
					return State2.Working;
				}
				// A failed download is asked for again.
				if ( _client.www.error != null ) {
					_client = null;
					return State2.Working;
				}
				File.WriteAllText( file, _client.www.text );
				_client = null;
			}
			// Reached both for a file already saved and for one just written.
			Load( name, File.ReadAllText( file ) );
			_table++;
			FinishWorkNum++;
			return State2.Working;
		}
		if ( !_commonRequested ) {
			AssetBundleManager.Get().LoadRequest( typeof( TextAsset ), "Bundle/Common", "tips" );
			AssetBundleManager.Get().LoadRequest( typeof( TextAsset ), "Bundle/Common", "story" );
			_commonRequested = true;
			FinishWorkNum++;
			return State2.Working;
		}
		return State2.Done;
	}

	private static void Load( string table, string json )
	{
		// The text must be a JSON array of objects, or the casts throw.
		foreach ( object row in (List<object>)Json.Deserialize( json ) ) {
			Dictionary<string, object> dic = (Dictionary<string, object>)row;
			switch ( table ) {
			case "charaParameter":
				charaParameter chara = new charaParameter();
				chara.InitializeData( dic );
				DataManager.chara.masterData[ chara.cid ] = chara;
				break;
			case "sameCharacter":
				sameCharacter same = new sameCharacter();
				same.InitializeData( dic );
				DataManager.chara.sameData[ same.cid ] = same;
				break;
			case "HomeDesc":
				HomeDesc home = new HomeDesc();
				home.InitializeData( dic );
				// Replacing by id keeps one entry per id; a later row with the same id wins.
				DataManager.home.masterData.RemoveAll( h => h.id == home.id );
				DataManager.home.masterData.Add( home );
				break;
			}
		}
	}
}
