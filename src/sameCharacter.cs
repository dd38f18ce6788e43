/*
 * Defines two JSON-backed parameter classes. sameCharacter pairs a character id with a source
 * character id. charaLimitBreakParam holds an id, a start/end time pair, a job type, ten target
 * character slots, name, profile, rarity, panel positions and an optional list of rare-gacha
 * character ids. Each class is filled by InitializeData from a parsed dictionary, which assigns
 * only the keys that are present. Several charaLimitBreakParam fields keep a null wrapper to mean
 * unset and read it back as a default: an empty string, 0 or -1. The rare-gacha list comes either
 * from JSON or from setRareGachaCids, and IsMatchRareGacha treats a missing or empty list as no
 * restriction.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// キャラクターテーブル
/// </summary>
public class sameCharacter
{
	// キャラID.
	private MemShuffle.ParamS_int _cid = new MemShuffle.ParamS_int(0);
	public int cid { get{return _cid.Value;} set{ _cid.Value = value; } }

	// 元キャラID.
	private MemShuffle.ParamS_int _src_cid = new MemShuffle.ParamS_int(0);
	public int src_cid { get{return _src_cid.Value;} set{ _src_cid.Value = value; } }

	/////////////////////////////////////////////////////////////////////////
	public sameCharacter()
	{
	}

	/// <summary>
	/// Each key is read independently, so a missing cid or src_cid leaves that id at its current
	/// value (0 when new).
	/// </summary>
	public void InitializeData(Dictionary<string,object> dic)
	{
		if(dic.ContainsKey("cid")){cid = Json.ToConvertInt32(dic["cid"]);}
		if(dic.ContainsKey("src_cid")){src_cid = Json.ToConvertInt32(dic["src_cid"]);}
	}
}

//-----------------------------------------------------------------------
public class charaLimitBreakParam
{
	//-----------------------------------------------------------------------
	private MemShuffle.ParamS_int[] _rare_gacha_cids;

	// ID.
	private MemShuffle.ParamS_int	_id			= new MemShuffle.ParamS_int(0);
	public int						id			{ get{return _id.Value;}		set{ _id.Value = value; } }

	// 表示開始時間.
	private MemShuffle.ParamS_int	_start_time	= new MemShuffle.ParamS_int(0);
	public int						start_time	{ get{return _start_time.Value;}	set{ _start_time.Value = value; } }

	// 表示終了時間.
	private MemShuffle.ParamS_int	_end_time	= new MemShuffle.ParamS_int(0);
	public int						end_time	{ get{return _end_time.Value;}	set{ _end_time.Value = value; } }

	// ジョブタイプ
	private MemShuffle.ParamS_int	_jobtype	= new MemShuffle.ParamS_int(0);
	public JOB_TYPE					jobtype		{ get{return (JOB_TYPE)_jobtype.Value;}		set{ _jobtype.Value = (int)value; } }

	// 対象キャラ.
	private MemShuffle.ParamS_int	_cid1	= new MemShuffle.ParamS_int(0);
	public int						cid1	{ get{return _cid1.Value;}	set{ _cid1.Value = value; } }

	private MemShuffle.ParamS_int	_cid2	= new MemShuffle.ParamS_int(0);
	public int						cid2	{ get{return _cid2.Value;}	set{ _cid2.Value = value; } }

	private MemShuffle.ParamS_int	_cid3	= new MemShuffle.ParamS_int(0);
	public int						cid3	{ get{return _cid3.Value;}	set{ _cid3.Value = value; } }

	private MemShuffle.ParamS_int	_cid4	= new MemShuffle.ParamS_int(0);
	public int						cid4	{ get{return _cid4.Value;}	set{ _cid4.Value = value; } }

	private MemShuffle.ParamS_int	_cid5	= new MemShuffle.ParamS_int(0);
	public int						cid5	{ get{return _cid5.Value;}	set{ _cid5.Value = value; } }

	private MemShuffle.ParamS_int	_cid6	= new MemShuffle.ParamS_int(0);
	public int						cid6	{ get{return _cid6.Value;}	set{ _cid6.Value = value; } }

	private MemShuffle.ParamS_int	_cid7	= new MemShuffle.ParamS_int(0);
	public int						cid7	{ get{return _cid7.Value;}	set{ _cid7.Value = value; } }

	private MemShuffle.ParamS_int	_cid8	= new MemShuffle.ParamS_int(0);
	public int						cid8	{ get{return _cid8.Value;}	set{ _cid8.Value = value; } }

	private MemShuffle.ParamS_int	_cid9	= new MemShuffle.ParamS_int(0);
	public int						cid9	{ get{return _cid9.Value;}	set{ _cid9.Value = value; } }

	private MemShuffle.ParamS_int	_cid10	= new MemShuffle.ParamS_int(0);
	public int						cid10	{ get{return _cid10.Value;}		set{ _cid10.Value = value; } }

	/// <summary>
	/// Builds a new array on every call in slot order cid1 to cid10, so writing into the result
	/// does not change the slots; unset slots appear as 0.
	/// </summary>
	public int[]	cid{ get{ return new int[]{ cid1,cid2,cid3,cid4,cid5,cid6,cid7,cid8,cid9,cid10 }; } }

	// レアガチャ対象キャラ.
	internal void setRareGachaCids( MemShuffle.ParamS_int[] array ){
		// Keeps the caller's array reference as given and replaces any list loaded by
		// InitializeData; a null or empty array makes IsRareGacha false.
		_rare_gacha_cids = array;
	}
	public bool IsRareGacha(){
		// True only when a list exists and has at least one entry.
		if( _rare_gacha_cids != null && _rare_gacha_cids.Length > 0 ){
			return true;
		}
		return false;
	}
	public bool IsMatchRareGacha( int charaID ){
		if( IsRareGacha() == false ){
			return true;	// 制限なし
		}
		// Linear scan over the list; e.g. with ids {101, 205}, charaID 205 returns true and 300
		// returns false.
		for( int ii = 0; ii < _rare_gacha_cids.Length; ii++ ){
			if( _rare_gacha_cids[ii].Value == charaID ){
				return true;
			}
		}
		return false;
	}
	
	// 名前
	private MemShuffle.ParamS_string _name = new MemShuffle.ParamS_string(string.Empty);
	public string name{ get{return _name.Value;} set{ _name.Value = value; } }

	// プロフィール
	private MemShuffle.ParamS_string _profile;
	public string profile{
		get{
			// A null wrapper reads as an empty string, so this getter never returns null.
			return _profile != null ? _profile.Value : string.Empty;
		}

		set{
			// Null or empty input clears the wrapper instead of storing it, so assigning either
			// one leaves _profile null.
			if( value == null || value.Length <= 0 ){
				_profile = null;
			}
			else if( _profile != null ){
				_profile.Value = value;
			}
			else if( _profile == null ){
				_profile = new MemShuffle.ParamS_string(value);
			}
		}
	}

	// レアリティ.
	private MemShuffle.ParamS_int	_rarity;
	public int						rarity{
		get
		{
			// Unset reads as 0, and assigning 0 clears the wrapper; e.g. rarity = 3 followed by
			// rarity = 0 leaves _rarity null, and the getter returns 0.
			return _rarity != null ? _rarity.Value : 0;
		}
		
		set
		{
			if( value == 0 ){
				_rarity = null;
			}
			else if( _rarity != null ){
				_rarity.Value = value;
			}
			else if( _rarity == null ){
				_rarity = new MemShuffle.ParamS_int(value);
			}
		}
	}

	// 通常開放パネル位置.
	private MemShuffle.ParamS_int _ring;
	public int ring
	{
		get
		{
			// -1 is the unset value; assigning -1 clears the wrapper rather than storing it.
			return _ring != null ? _ring.Value : -1;
		}
		
		set
		{
			if( value == -1 ){
				_ring = null;
			}
			else if( _ring != null ){
				_ring.Value = value;
			}
			else if( _ring == null ){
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
		// Passes 0 to CardInfo when rarity was never set or has been cleared.
		return CardInfo.GetRarityIndex( rarity );
	}

	/////////////////////////////////////////////////////////////////////////
	public void InitializeData(Dictionary<string,object> dic)
	{
		// Only present keys are assigned; for the nullable-backed fields, a JSON value of 0
		// (rarity), -1 (ring, sp_ring) or an empty profile clears the field rather than storing
		// the value.
		if(dic.ContainsKey("id")){id = Json.ToConvertInt32(dic["id"]);}
		if(dic.ContainsKey("jobtype")){jobtype = Json.ToConvertEnum<JOB_TYPE>(dic["jobtype"]);}

		if(dic.ContainsKey("start_time")){start_time = Json.ToConvertInt32(dic["start_time"]);}
		if(dic.ContainsKey("end_time")){end_time = Json.ToConvertInt32(dic["end_time"]);}
		if(dic.ContainsKey("cid1")){cid1 = Json.ToConvertInt32(dic["cid1"]);}
		if(dic.ContainsKey("cid2")){cid2 = Json.ToConvertInt32(dic["cid2"]);}
		if(dic.ContainsKey("cid3")){cid3 = Json.ToConvertInt32(dic["cid3"]);}
		if(dic.ContainsKey("cid4")){cid4 = Json.ToConvertInt32(dic["cid4"]);}
		if(dic.ContainsKey("cid5")){cid5 = Json.ToConvertInt32(dic["cid5"]);}
		if(dic.ContainsKey("cid6")){cid6 = Json.ToConvertInt32(dic["cid6"]);}
		if(dic.ContainsKey("cid7")){cid7 = Json.ToConvertInt32(dic["cid7"]);}
		if(dic.ContainsKey("cid8")){cid8 = Json.ToConvertInt32(dic["cid8"]);}
		if(dic.ContainsKey("cid9")){cid9 = Json.ToConvertInt32(dic["cid9"]);}
		if(dic.ContainsKey("cid10")){cid10 = Json.ToConvertInt32(dic["cid10"]);}
		
		if(dic.ContainsKey("name")){name = Json.ToConvertString(dic["name"]);}
		if(dic.ContainsKey("profile")){profile = Json.ToConvertString(dic["profile"]);}
		if(dic.ContainsKey("rarity")){rarity = Json.ToConvertInt32(dic["rarity"]);}
		if(dic.ContainsKey("ring")){ring = Json.ToConvertInt32(dic["ring"]);}
		// The JSON key sp_ring maps to the spring property.
		if(dic.ContainsKey("sp_ring")){spring = Json.ToConvertInt32(dic["sp_ring"]);}

		if(dic.ContainsKey("rare_gacha_cids")){
			// Builds a fresh wrapper array from the JSON integers and replaces any earlier list;
			// an empty JSON array yields a zero-length list, which IsRareGacha treats as no
			// restriction.
			int[] array = Json.ToObjectArray2<int>(dic["rare_gacha_cids"]);
			_rare_gacha_cids = new MemShuffle.ParamS_int[ array.Length ];

			for ( int ii = 0; ii < array.Length; ii++ ) {
				// Each id gets its own wrapper, and IsMatchRareGacha compares against it through
				// Value.
				_rare_gacha_cids[ ii ] = new MemShuffle.ParamS_int( array[ ii ] );
			}
		}
	}
}
