/*
 * Holds one list type's chosen ability kinds and round-trips them through PlayerPrefs:
 * Convert2String joins them with commas, and the constructor, when load is true, splits the string
 * saved under PrefKey back into integers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A list's union filter: the ability kinds chosen, kept in PlayerPrefs.
/// </summary>
public class AbilityFilterInfo
{
	public PartyManager.ListType listType;
	public List<int> abilities = new List<int>();

	public AbilityFilterInfo( PartyManager.ListType type, bool load )
	{
		listType = type;
		if ( load && PlayerPrefs.HasKey( PrefKey ) ) {
			foreach ( string s in PlayerPrefs.GetString( PrefKey ).Split( ',' ) ) {
				int ability;
				// Unparsable pieces are dropped, so an empty saved string gives an empty list.
				if ( int.TryParse( s, out ability ) ) {
					abilities.Add( ability );
				}
			}
		}
	}

	public string PrefKey
	{
		get { return PartyManager.PlayerPrefsFilterNameBase + "_" + listType.ToString() + "_Union"; }
	}

	public string Convert2String()
	{
		return string.Join( ",", abilities.Select( a => a.ToString() ) );
	}
}
