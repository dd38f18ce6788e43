using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// キャラクターテーブル
/// </summary>
public class charaParameter
{
	public int cid;
	public string name = string.Empty;
	public int home;					// homeland id
	public string voice_artist = string.Empty;
	public string illustrator = string.Empty;
	public skillParameter.eSkillFilterType kizuna;	// kind of the bond skill
	public ABILITY_TYPE ability;

	/// <summary>
	/// Fields whose keys are absent keep their previous values.
	/// </summary>
	public void InitializeData(Dictionary<string,object> dic)
	{
		if(dic.ContainsKey("cid")){cid = Json.ToConvertInt32(dic["cid"]);}
		if(dic.ContainsKey("name")){name = Json.ToConvertString(dic["name"]);}
		if(dic.ContainsKey("home")){home = Json.ToConvertInt32(dic["home"]);}
		if(dic.ContainsKey("voice_artist")){voice_artist = Json.ToConvertString(dic["voice_artist"]);}
		if(dic.ContainsKey("illustrator")){illustrator = Json.ToConvertString(dic["illustrator"]);}
		if(dic.ContainsKey("kizuna")){kizuna = Json.ToConvertEnum<skillParameter.eSkillFilterType>(dic["kizuna"]);}
		if(dic.ContainsKey("ability")){ability = Json.ToConvertEnum<ABILITY_TYPE>(dic["ability"]);}
	}
}
