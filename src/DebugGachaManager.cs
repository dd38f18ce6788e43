/*
 * Holds one lazily created instance that carries a selected gacha effect type and an alchemy
 * comment string. Get builds the instance on its first call and returns that same instance
 * afterward. The backing fields are public, so writes through the properties and direct field
 * writes change the same state.
 */
using UnityEngine;
using DORBETOR;

public class DebugGachaManager
{
	
	//分かりにくいので、Dummyをつけました
	public enum GachaEffectDummy{
		None,
		NoEffect,
		Pilica,
		Yggd,
		Regend,
		Change,
		Pattern01,
		Alchemy,
	};

	private static DebugGachaManager _instance = null;

	public DebugGachaManager(){
		
	}

	public GachaEffectDummy GachaEffectType {
		get {
			return this._gachaEffectType;
		}
		set {
			_gachaEffectType = value;
		}
	}
	
	public string AlchemyEffectComment {
		get {
			return this._alchemyEffectComment;
		}
		set {
			_alchemyEffectComment = value;
		}
	}
	
	public GachaEffectDummy _gachaEffectType = GachaEffectDummy.None;

	public string _alchemyEffectComment = "這是預留位置評論\n這是預留位置評論";

	public static DebugGachaManager Get() 
	{
		if (_instance == null) 
		{
			_instance = new DebugGachaManager();
		}
		return _instance;
	}

}
