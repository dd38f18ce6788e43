using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The characters that have an expansion, saved in prefs as ids separated by commas.
/// </summary>
public static class HasExpansionManager
{
	public static readonly string SavedExpansionPrefs = "SavedExpansion";

	private static List<int> _charaIdList = new List<int>();

	public static void LoadCharaIdList()
	{
		_charaIdList.Clear();
		string saved = PlayerPrefs.GetString( SavedExpansionPrefs, string.Empty );
		foreach ( string item in saved.Split( ',' ) ) {
			int id;
			if ( int.TryParse( item, out id ) ) {
				_charaIdList.Add( id );
			}
		}
	}
}
