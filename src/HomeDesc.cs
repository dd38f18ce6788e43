/*
 * Fills an id and name from a parsed JSON dictionary.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ホーム(世界観)テーブル
/// </summary>
public class HomeDesc
{
	public int id;
	public string name = string.Empty;

	public void InitializeData(Dictionary<string,object> dic)
	{
		// A missing key keeps the field's default.
		if(dic.ContainsKey("id")){id = Json.ToConvertInt32(dic["id"]);}
		if(dic.ContainsKey("name")){name = Json.ToConvertString(dic["name"]);}
	}
}
