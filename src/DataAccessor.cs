using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The game's requests to the server (DataManager.accessor). Each posts a form, applies the reply
/// to DataManager, then calls back with the result.
/// </summary>
public class DataAccessor
{
	public ServerProvider provider = new ServerProvider();

	private class Runner : MonoBehaviour
	{
	}

	private Runner _runner;

	private static readonly JsonSerializerSettings _replace = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

	public void startLogin( Action<DP_RESULT> callback, bool isRetry )
	{
		Post( "startLogin", callback, "uuid", SystemInfo.deviceUniqueIdentifier, "device", SystemInfo.deviceModel );
	}

	public void updateAllData( Action<DP_RESULT> callback )
	{
		Post( "updateAllData", callback );
	}

	public void updateOptionFlag( Action<DP_RESULT> callback )
	{
		Post( "updateOptionFlag", callback, "option_flag", DataManager.user.player.option_flag.ToString() );
	}

	public void questEntry( Action<DP_RESULT> callback, QuestType type, int questId, int helperIdx )
	{
		questEntry( callback, type, questId, helperIdx, 0, 0 );
	}

	public void questEntry( Action<DP_RESULT> callback, QuestType type, int questId, int helperIdx, int partyIdx, int itemId )
	{
		Post( "questEntry", callback, "type", ((int)type).ToString(), "quest_id", questId.ToString(), "helper", helperIdx.ToString(),
			  "party", partyIdx.ToString(), "item", itemId.ToString() );
	}

	/// <summary>
	/// The helpers offered for a quest (or raid boss) into DataManager.battle.helpers.
	/// </summary>
	public void getHelperList( Action<DP_RESULT> callback, int questId )
	{
		Post( "getHelperList", callback, "quest_id", questId.ToString() );
	}

	public void openTreasure( Action<DP_RESULT> callback, int areaId, int placeId )
	{
		Post( "openTreasure", callback, "area_id", areaId.ToString(), "place_id", placeId.ToString() );
	}

	public void receivePlaceReward( Action<DP_RESULT> callback, int areaId, int placeId )
	{
		Post( "receivePlaceReward", callback, "area_id", areaId.ToString(), "place_id", placeId.ToString() );
	}

	public void recoverAP( Action<DP_RESULT> callback, ITEMUSE_TYPE type, int itemCode, int num )
	{
		Post( "recoverAP", callback, "type", ((int)type).ToString(), "item", itemCode.ToString(), "num", num.ToString() );
	}

	public void recoverBP( Action<DP_RESULT> callback, ITEMUSE_TYPE type, int itemCode )
	{
		Post( "recoverBP", callback, "type", ((int)type).ToString(), "item", itemCode.ToString() );
	}

	public void recoverChallengeKey( Action<DP_RESULT> callback, ITEMUSE_TYPE type, int itemCode )
	{
		Post( "recoverChallengeKey", callback, "type", ((int)type).ToString(), "item", itemCode.ToString() );
	}

	/// <summary>
	/// fever: 1 while the event's fever runs.
	/// </summary>
	public void useItem( Action<DP_RESULT> callback, int itemCode, int fever )
	{
		Post( "useItem", callback, "item", itemCode.ToString(), "fever", fever.ToString() );
	}

	/// <summary>
	/// Courage (the conquest's) from an item: amount uses of it.
	/// </summary>
	public void recoverCP( Action<DP_RESULT> callback, ITEMUSE_TYPE type, int itemCode, int amount )
	{
		Post( "recoverCP", callback, "type", ((int)type).ToString(), "item", itemCode.ToString(), "num", amount.ToString() );
	}

	public void entryBraveryTime( Action<DP_RESULT> callback )
	{
		Post( "entryBraveryTime", callback );
	}

	/// <summary>
	/// The address of one of the server's web pages.
	/// </summary>
	public string getWebURL( string path )
	{
		return provider.BaseURL + path;
	}

	/// <summary>
	/// The link ID of this account into DataManager.user.dmmmobile.
	/// </summary>
	public void getDmmMobileAccount( Action<DP_RESULT> callback )
	{
		Post( "getDmmMobileAccount", callback );
	}

	public void setDmmMobilePassword( Action<DP_RESULT> callback, string password )
	{
		Post( "setDmmMobilePassword", callback, "password", password );
	}

	public void extendCardBox( Action<DP_RESULT> callback )
	{
		Post( "extendCardBox", callback );
	}

	public void proceedTutorial( Action<DP_RESULT> callback, int step )
	{
		Post( "proceedTutorial", callback, "step", step.ToString() );
	}

	public void proceedTutorialWithName( Action<DP_RESULT> callback, int step, string name, string nameKana )
	{
		Post( "proceedTutorialWithName", callback, "step", step.ToString(), "name", name, "name_kana", nameKana );
	}

	public void skipTutorial( Action<DP_RESULT> callback )
	{
		Post( "skipTutorial", callback );
	}

	/// <summary>
	/// The files the tutorial needs, as "dir/name.ext".
	/// </summary>
	public void getTutorialBundleFiles( Action<DP_RESULT, List<string>> callback )
	{
		List<string> files = new List<string>();
		PostRead( "getTutorialBundleFiles", ( DP_RESULT result ) => callback( result, files ), reply => {
			foreach ( JToken file in reply[ "files" ] ?? new JArray() ) {
				files.Add( (string)file );
			}
		} );
	}

	public void transferAccount( Action<DP_RESULT> callback, string id, string password )
	{
		Post( "transferAccount", callback, "uuid", SystemInfo.deviceUniqueIdentifier, "id", id, "password", password );
	}

	public void restoreSetRune( Action<DP_RESULT> callback )
	{
		Post( "restoreSetRune", callback );
	}

	/// <summary>
	/// Weapon alchemy from the chosen materials: their card IDs and counts, in the same order.
	/// </summary>
	public void ExecAlchemy( Action<DP_RESULT> callback, PanelArcanaBox.SelectedArcana[] materials, int eventId )
	{
		string[] ids = new string[ materials.Length ];
		string[] nums = new string[ materials.Length ];
		for ( int i = 0; i < materials.Length; ++i ) {
			ids[ i ] = materials[ i ].arcana.ID.ToString();
			nums[ i ] = materials[ i ].selectedNum.ToString();
		}
		Post( "execAlchemy", callback, "ids", string.Join( ",", ids ), "nums", string.Join( ",", nums ), "event_id", eventId.ToString() );
	}

	/// <summary>
	/// Fields go in pairs of name and value; the session and version go with every request.
	/// </summary>
	private void Post( string api, Action<DP_RESULT> callback, params string[] fields )
	{
		PostRead( api, callback, null, fields );
	}

	// read gets the whole reply before the callback.
	private void PostRead( string api, Action<DP_RESULT> callback, Action<JObject> read, params string[] fields )
	{
		WWWForm form = new WWWForm();
		form.AddField( "sid", DataManager.session.sid );
		form.AddField( "version", AppInit.relVersion );
		for ( int i = 0; i + 1 < fields.Length; i += 2 ) {
			form.AddField( fields[ i ], fields[ i + 1 ] );
		}
		if ( _runner == null ) {
			_runner = new GameObject( "DataAccessor" ).AddComponent<Runner>();
		}
		_runner.StartCoroutine( Request( new WebClient( provider.BaseURL + "api/" + api, form ), callback, read ) );
	}

	private IEnumerator Request( WebClient client, Action<DP_RESULT> callback, Action<JObject> read )
	{
		yield return client.www;

		DP_RESULT result = DP_RESULT.ERR_NETWORK_OFFLINE;
		if ( client.www.error == null ) {
			try {
				JObject reply = JObject.Parse( client.www.text );
				result = (DP_RESULT)(int)reply[ "result" ];
				Apply( reply );
				if ( read != null ) {
					read( reply );
				}
			}
			catch ( JsonException ) {
				result = DP_RESULT.ERR_INVALID_RESPONSE;
			}
		}
		if ( callback != null ) {
			callback( result );
		}
	}

	/// <summary>
	/// Each member of the reply fills the DataManager set of that name; "error" and "app" fill AppInit.
	/// </summary>
	private static void Apply( JObject reply )
	{
		foreach ( JProperty prop in reply.Properties() ) {
			if ( prop.Name == "app" ) {
				JsonConvert.PopulateObject( prop.Value.ToString(), new AppInitFields() );
				continue;
			}
			FieldInfo field = typeof( DataManager ).GetField( prop.Name, BindingFlags.Public | BindingFlags.Static );
			if ( field == null || field.GetValue( null ) == null || !( prop.Value is JObject ) ) {
				continue;
			}
			JsonConvert.PopulateObject( prop.Value.ToString(), field.GetValue( null ), _replace );
			// The conquest parties come as decks, copied into its forms when a reply brings them.
			if ( prop.Name == "conquest" && prop.Value[ "deck" ] != null ) {
				DataManager.conquest.deck.update( true );
			}
			if ( prop.Name == "user" ) {
				DataManager.SetInitialize();
			}
		}
	}

	// What a reply may set of AppInit.
	private class AppInitFields
	{
		public bool needSoftUpdate { set { AppInit.needSoftUpdate = value; } }
		public string serverErrorMsg { set { AppInit.serverErrorMsg = value; } }
		public string serverErrorTitle { set { AppInit.serverErrorTitle = value; } }
		public string serverErrorWeb { set { AppInit.serverErrorWeb = value; } }
		public string serverErrorWebUrl { set { AppInit.serverErrorWebUrl = value; } }
		public string StoreURL { set { AppInit.StoreURL = value; } }
	}
}
