/*
 * Holds one row of the character table. InitializeData copies each key that is present into its
 * field through the Json converters. A missing key keeps the field's default: 0 for numbers and
 * enums, an empty string, or an empty array.
 */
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
	public string FirstVoice = string.Empty;		// the voices of its lines
	public string SkillVoice = string.Empty;
	public string DenjuVoice = string.Empty;
	public string Beloved1Voice = string.Empty;
	public string Beloved2Voice = string.Empty;
	public int v_voice;								// 1 when it has vignette lines
	public int vmotionid;
	public int[] extra_skill = new int[0];			// the numbers of its other skills' voices

	/// <summary>
	/// SettingFiles.Load calls this once per row, then files the row under cid. A row without cid
	/// therefore lands under 0, and a repeated cid replaces the earlier row.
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
		if(dic.ContainsKey("FirstVoice")){FirstVoice = Json.ToConvertString(dic["FirstVoice"]);}
		if(dic.ContainsKey("SkillVoice")){SkillVoice = Json.ToConvertString(dic["SkillVoice"]);}
		if(dic.ContainsKey("DenjuVoice")){DenjuVoice = Json.ToConvertString(dic["DenjuVoice"]);}
		if(dic.ContainsKey("Beloved1Voice")){Beloved1Voice = Json.ToConvertString(dic["Beloved1Voice"]);}
		if(dic.ContainsKey("Beloved2Voice")){Beloved2Voice = Json.ToConvertString(dic["Beloved2Voice"]);}
		if(dic.ContainsKey("v_voice")){v_voice = Json.ToConvertInt32(dic["v_voice"]);}
		if(dic.ContainsKey("vmotionid")){vmotionid = Json.ToConvertInt32(dic["vmotionid"]);}
		// The whole array is replaced, not appended to.
		if(dic.ContainsKey("extra_skill")){extra_skill = Json.ToObjectArray2<int>(dic["extra_skill"]);}
	}
}
