/*
 * Keeps up to three weapon models for a character in fixed slots (Denju, Normal, ChangeForm),
 * parents them under one body node and decides which one is shown. The Set methods fill a slot and
 * reparent its transform. The Show methods change the slots' isActive flags, and a scan then picks
 * the first active slot in index order as _weaponGameObject and hides the other slots.
 * UpdateStatus turns that chosen object on or off from the hide flags, so any single raised hide
 * flag hides the weapon.
 */
using UnityEngine;


public class CharaWeaponModel 
{
	/// <summary>
	/// 表示タイプ.
	/// </summary>
	public enum DISP_TYOE
	{
		/// <summary>
		/// Slot order is display priority: when several slots are active, the scans pick the lowest
		/// index, so Denju wins over Normal.
		/// </summary>
		Denju = 0,			// 雷柱武器.
		Normal,				// 通常武器.
		ChangeForm,			// フォーム変更.

		/// <summary>
		/// Num sizes _weapons, but the constructor fills indices 0 to 2 by hand, so a new entry
		/// also needs a slot created there.
		/// </summary>
		Num,
	}

	/// <summary>
	/// 非表示タイプ.
	/// </summary>
	public enum HIDE_TYPE
	{
		MotionEvent = 0,	// モーションイベント.
		ChangeForm,			// フォーム変更.

		/// <summary>
		/// Num sizes _hideFlags, and SetHide ignores any index at or beyond it.
		/// </summary>
		Num,
	}

	/// <summary>
	/// 武器オブジェクト.
	/// </summary>
	public class weaponObject
	{
		public Transform transrom;		// 参照用.
		public GameObject gameObject;	// 武器モデル.
		public bool isActive;			// isActive状態.

		/// <summary>
		/// Constructor.
		/// </summary>
		public weaponObject()
		{

		}

		/// <summary>
		/// Clear.
		/// </summary>
		public void Clear()
		{
			transrom 	= null;
			gameObject 	= null;
			isActive 	= false;
		}
	}

	public Transform 		_parentNode;		// からだノード
	/// <summary>
	/// The one object UpdateStatus shows or hides; while it is null, hide flags change nothing on
	/// screen.
	/// </summary>
	public GameObject		_weaponGameObject;	// 武器モデルオブジェクト.

	public weaponObject[] 	_weapons = new weaponObject[(int)DISP_TYOE.Num];

	// 武器非表示フラグ.
	private bool[] 			_hideFlags = new bool[(int)HIDE_TYPE.Num];
	/// <summary>
	/// Only its length, 3, is read, as the loop bound in SwapDispWeapon, so it must match the slot
	/// count.
	/// </summary>
	private bool[] 			_dispFlags = {true,false,false};


	/// <summary>
	/// Constructor
	/// </summary>
	public CharaWeaponModel()
	{
		// Every slot must stay non-null, because the loops read slot fields without checking the
		// slot itself.
		_weapons[0]	  = new weaponObject();
		_weapons[1]   = new weaponObject();
		_weapons[2]   = new weaponObject();

	}

	/// <summary>
	/// 親ノード設置.
	/// </summary>
	public void SetParentNode( Transform parentNode )
	{
		_parentNode = parentNode;

		// パパ変更.
		for( int i = 0; i < _weapons.Length; i++ )
		{
			if( null == _weapons[i].transrom ){
				continue;
			}
			// Passing false keeps each weapon's local position, rotation and scale, now relative
			// to the new parent.
			_weapons[i].transrom.SetParent( _parentNode, false );
		}
	}

	/// <summary>
	/// 親ノードを持っているか.
	/// </summary>
	public bool HasParentNode()
	{
		return ( null == _parentNode ) ? false: true;
	}


	/// <summary>
	/// 武器モデルを変更する.
	/// </summary>
	public void SetWeapon( Transform weaponTranform )
	{
		// モデル参照更新.
		_weaponGameObject = null;

		// On null the Normal slot is cleared and _weaponGameObject stays null, so no show or hide
		// is applied.
		if( null != weaponTranform )
		{
			_weaponGameObject = weaponTranform.gameObject;

			// Normal becomes _weaponGameObject directly, even if another slot is flagged active,
			// until the next Show call rescans.
			_weapons[(int)DISP_TYOE.Normal].transrom		= weaponTranform;
			_weapons[(int)DISP_TYOE.Normal].gameObject 	= weaponTranform.gameObject;
			_weapons[(int)DISP_TYOE.Normal].isActive   	= true;
			_weapons[(int)DISP_TYOE.Normal].gameObject.SetActive(true);
			_weapons[(int)DISP_TYOE.Normal].transrom.SetParent( _parentNode, false );

			UpdateStatus();
		}
		else
		{
			// 情報をクリア.
			_weapons[(int)DISP_TYOE.Normal].Clear();
		}
	}

	/// <summary>
	/// 通常武器取得.
	/// </summary>
	public Transform GetNormalWeapon()
	{
		return _weapons[(int)DISP_TYOE.Normal].transrom;
	}

	/// <summary>
	/// 雷柱武器設定.
	/// </summary>
	public void SetWeaponDenju( Transform weaponTranform )
	{
		// The slot is replaced even for null, which empties it without destroying the previous
		// model.
		_weapons[(int)DISP_TYOE.Denju] = new weaponObject();

		if( null != weaponTranform )
		{
			_weapons[(int)DISP_TYOE.Denju].transrom		= weaponTranform;
			_weapons[(int)DISP_TYOE.Denju].gameObject 	= weaponTranform.gameObject;
			// The model is added hidden, and UpdateStatus below re-applies the hide flags to the
			// current weapon, not to this one.
			_weapons[(int)DISP_TYOE.Denju].isActive   	= false;
			_weapons[(int)DISP_TYOE.Denju].gameObject.SetActive(false);
			_weapons[(int)DISP_TYOE.Denju].transrom.SetParent( _parentNode, false );

			UpdateStatus();
		}
	}

	/// <summary>
	/// フォーム変更武器をセットする.
	/// </summary>
	public void SetWeaponChangeForm( Transform weaponTranform )
	{
		_weapons[(int)DISP_TYOE.ChangeForm] = new weaponObject();

		if( null != weaponTranform )
		{
			_weapons[(int)DISP_TYOE.ChangeForm].transrom		= weaponTranform;
			_weapons[(int)DISP_TYOE.ChangeForm].gameObject 	= weaponTranform.gameObject;
			_weapons[(int)DISP_TYOE.ChangeForm].isActive   	= false;
			_weapons[(int)DISP_TYOE.ChangeForm].gameObject.SetActive(false);
			_weapons[(int)DISP_TYOE.ChangeForm].transrom.SetParent( _parentNode, false );

			UpdateStatus();
		}
	}

	/// <summary>
	/// 武器モデルの破棄.
	/// </summary>
	public void DestroyWeapon()
	{
		for( int i = 0; i < _weapons.Length; i++ )
		{
			if( null == _weapons[i].gameObject ){
				continue;
			}
			GameObject.Destroy( _weapons[i].gameObject );
		}

		// Destroy must run before Clear, which drops the references the loop needs.
		Clear();
	}

	/// <summary>
	/// クリア.
	/// </summary>
	public void Clear()
	{
		// フラグ初期化.
		for( int i = 0; i < _hideFlags.Length; i++ )
		{
			_hideFlags[i] = false;
		}

		// 武器情報クリア.
		for( int i = 0; i < _weapons.Length; i++ )
		{
			_weapons[i].Clear();
		}

		// This also sets _weaponGameObject to null, so no stale model stays selected.
		SetWeapon(null);			// モデル参照破棄.
	}

	/// <summary>
	/// 通常武器クリア.
	/// </summary>
	public void ClearNormal()
	{
		// Drops the references only; the model is neither destroyed nor hidden, and
		// _weaponGameObject is left as it was.
		_weapons[(int)DISP_TYOE.Normal].Clear();
	}
	

	/// <summary>
	/// 武器の表示状態を取得.
	/// </summary>
	public bool IsWeaponDispActive()
	{
		// Example: MotionEvent false and ChangeForm true makes this return false.
		for( int i = 0; i < _hideFlags.Length; i++ ){
			if( _hideFlags[i] ){
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// 武器の隠す.
	/// </summary>
	public void SetHide( HIDE_TYPE hideType, bool isHide )
	{
		int index = (int)hideType;
		if( index < 0 || index >= _hideFlags.Length ){
			return;
		}

		_hideFlags[(int)hideType] = isHide;

		UpdateStatus();
	}


	/// <summary>
	/// 武器の大きさをリセットする.
	/// </summary>
	public void ResetWeaponScale( float time = 0.0f )
	{
		if( null != _parentNode )
		{
			// A zero or negative time snaps the scale to one at once.
			if( time <= 0.0f ){
				_parentNode.localScale = Vector3.one;
			}
			else
			{
				// An existing MotionUtil is reused, so repeated calls do not stack components.
				MotionUtil motionUtil = _parentNode.GetComponent<MotionUtil>();
				if( null == motionUtil ){
					motionUtil = _parentNode.gameObject.AddComponent<MotionUtil>();
				}
				motionUtil.Initialize( MotionUtil.eUtilMode.ResetScale, time );
			}
		}
	}

	/// <summary>
	/// 雷柱武器を表示する.
	/// </summary>
	public void ShowDenjuWeapon( bool isShow )
	{
		if( null == _weapons[(int)DISP_TYOE.Denju].gameObject ){
			return;
		}
		// Only the Denju flag changes; Normal stays active, so true shows Denju by slot order and
		// false falls back to Normal.
		_weapons[(int)DISP_TYOE.Denju].isActive = isShow;
		SwapDispWeapon();
	}

	/// <summary>
	/// チェンジフォーム武器を表示する.
	/// </summary>
	public void ShowChangeFormWeapon( bool isShow )
	{
		if( null == _weapons[(int)DISP_TYOE.ChangeForm].gameObject ){
			return;
		}
		_weapons[(int)DISP_TYOE.ChangeForm].isActive = isShow;
		_weapons[(int)DISP_TYOE.Denju].isActive = false;
		// Example: true leaves only ChangeForm active; false leaves only Normal, and ChangeForm
		// gets hidden in the scan.
		_weapons[(int)DISP_TYOE.Normal].isActive = !isShow;

		UpdateDispWeapon();
	}

	/// <summary>
	/// 武器の切り替え準備.
	/// </summary>
	void SwapDispWeapon()
	{
		bool isFixityDisp		= false;	// isactiveにした.
		_weaponGameObject 		= null;

		for( int i = 0; i < _dispFlags.Length; i++ )
		{
			// Example: Denju and Normal both active gives Denju as _weaponGameObject, and
			// isFixityDisp then hides Normal.
			if( !_weapons[i].isActive || isFixityDisp )
			{
				// 内包されている場合は隠す.
				if( null != _weapons[i].gameObject && _weapons[i].gameObject.activeSelf )
				{
					_weapons[i].gameObject.SetActive(false);	// 隠す.
				}
			}
			else if( _weapons[i].isActive && !isFixityDisp )
			{
				isFixityDisp = true;
				_weaponGameObject = _weapons[i].gameObject;
			}
		}

		// 隠す状態を反映.
		UpdateStatus();
	}

	/// <summary>
	/// 表示状態の更新.
	/// </summary>
	void UpdateDispWeapon()
	{
		bool isFixityDisp		= false;	// isactiveにした.
		_weaponGameObject 		= null;

		for( int i = 0; i < _weapons.Length; i++ )
		{
			if( !_weapons[i].isActive || isFixityDisp )
			{
				// 内包されている場合は隠す.
				if( null != _weapons[i].gameObject && _weapons[i].gameObject.activeSelf )
				{
					_weapons[i].gameObject.SetActive(false);	// 隠す.
				}
			}
			else if( _weapons[i].isActive )
			{
				isFixityDisp = true;
				_weaponGameObject = _weapons[i].gameObject;
			}
		}

		UpdateStatus();
	}

	/// <summary>
	/// フラグから隠す状態への反映.
	/// </summary>
	void UpdateStatus()
	{
		if( null == _weaponGameObject )
		{
			return;
		}

		bool isActive = IsWeaponDispActive();

		// Comparing first avoids calling SetActive when the state is already correct.
		if( isActive != _weaponGameObject.activeSelf )
		{
			_weaponGameObject.SetActive( isActive );	
		}
	}

	/// <summary>
	/// 現在の表示タイプを取得する.
	/// ゲーム外での計測用.基本使わない方向.
	/// </summary>
	public DISP_TYOE GetDispType()
	{
		for( int i = 0; i < _weapons.Length; i++ )
		{
			if( _weapons[i].isActive )
			{
				// Example: Normal and ChangeForm active returns Normal; with no slot active,
				// Normal is returned as well.
				return (DISP_TYOE)i;
			}
		}

		return DISP_TYOE.Normal;
	}
}
