/*
 * Holds one character's parameters: experience, id, job type, name, profile, rarity and two panel
 * positions. Each value sits in a MemShuffle wrapper and is read and written through a plain
 * property. InitializeData fills them from a parsed JSON dictionary and assigns only the keys that
 * are present, so an absent key keeps its current value (0 or empty on a new instance). The ring
 * and spring properties use -1 to mean unset and keep a null wrapper in that state.
 */
using System.Collections.Generic;
using MiniJSON;

public class charaReinParam
{
	// 経験値
	private MemShuffle.ParamS_int _exp = new MemShuffle.ParamS_int(0);
	public int exp{ get{return _exp.Value;} set{ _exp.Value = value; } }

	// ID
	private MemShuffle.ParamS_int _id = new MemShuffle.ParamS_int(0);
	public int id{ get{return _id.Value;} set{ _id.Value = value; } }

	// ジョブタイプ
	private MemShuffle.ParamS_int _jobtype = new MemShuffle.ParamS_int(0);
	public JOB_TYPE jobtype{ get{return (JOB_TYPE)_jobtype.Value;} set{ _jobtype.Value = (int)value; } }

	// 名前
	private MemShuffle.ParamS_string _name = new MemShuffle.ParamS_string(string.Empty);
	public string name{ get{return _name.Value;} set{ _name.Value = value; } }

	// プロフィール
	private MemShuffle.ParamS_string _profile = new MemShuffle.ParamS_string(string.Empty);
	public string profile{ get{return _profile.Value;} set{ _profile.Value = value; } }

	// レアリティ
	private MemShuffle.ParamS_int _rarity = new MemShuffle.ParamS_int(0);
	public int rarity{ get{return _rarity.Value;} set{ _rarity.Value = value; } }

	// 通常開放パネル位置.
	private MemShuffle.ParamS_int _ring;
	public int ring
	{
		get
		{
			// A null wrapper means unset and reads back as -1.
			return _ring != null ? _ring.Value : -1;
		}
		
		set
		{
			// Assigning -1 drops the wrapper rather than storing -1; e.g. ring = 5 followed by
			// ring = -1 leaves _ring null, and the getter again returns -1.
			if( value == -1 ){
				_ring = null;
			}
			else if( _ring != null ){
				_ring.Value = value;
			}
			else if( _ring == null ){
				// The wrapper is created on the first value other than -1 and reused for later
				// assignments.
				_ring = new MemShuffle.ParamS_int(value);
			}
		}
	}

	// 覚醒開放パネル位置.
	private MemShuffle.ParamS_int _spring;
	public int spring
	{
		get
		{
			// Follows the same -1 convention as ring.
			return _spring != null ? _spring.Value : -1;
		}
		
		set
		{
			if( value == -1 ){
				_spring = null;
			}
			else if( _spring != null ){
				_spring.Value = value;
			}
			else if( _spring == null ){
				_spring = new MemShuffle.ParamS_int(value);
			}
		}
	}

	public int GetRarityIndex()
	{
		// Passes the current rarity to CardInfo for the index lookup; this is 0 if rarity was
		// never set.
		return CardInfo.GetRarityIndex( rarity );
	}

	/////////////////////////////////////////////////////////////////////////
	public void InitializeData(Dictionary<string,object> dic)
	{
		if(dic.ContainsKey("exp")){exp = Json.ToConvertInt32(dic["exp"]);}
		if(dic.ContainsKey("id")){id = Json.ToConvertInt32(dic["id"]);}
		if(dic.ContainsKey("jobtype")){jobtype = Json.ToConvertEnum<JOB_TYPE>(dic["jobtype"]);}
		if(dic.ContainsKey("name")){name = Json.ToConvertString(dic["name"]);}
		if(dic.ContainsKey("profile")){profile = Json.ToConvertString(dic["profile"]);}
		if(dic.ContainsKey("rarity")){rarity = Json.ToConvertInt32(dic["rarity"]);}
		if(dic.ContainsKey("ring")){ring = Json.ToConvertInt32(dic["ring"]);}
		// The JSON key sp_ring feeds spring, so a value of -1 there clears it.
		if(dic.ContainsKey("sp_ring")){spring = Json.ToConvertInt32(dic["sp_ring"]);}
	}
}
