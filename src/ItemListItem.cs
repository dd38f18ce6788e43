/*
 * A list row that shows one item's icon, name and count, decides whether tapping it does anything
 * and whether the "use" label shows, and passes taps on to the object that filled it. InitItem or
 * InitSoulStone fill the row and record that parent object; OnTapItem then sends "OnTapItem" with
 * this row to the parent and disarms itself until EnableButton or a new Init re-arms it. Every
 * frame, Update hides the row's content and collider while it sits outside the band given to
 * SetListLimitPos. It also rechecks player state for a row flagged usable and drops the label once
 * the item stops being usable.
 */
using UnityEngine;

public class ItemListItem : MonoBehaviour {

		// 珍しいもの表示用
		[SerializeField]
		public GameObject		_nullItem;

		// アイテムベースアイコン
		[SerializeField]
		public UISprite		_itemBaseSprite;

		// 一括セット済み
		[SerializeField]
		public GameObject		_useLabel;

		// アイテムアイコン
		[SerializeField]
		public UISprite		_itemIcon;
		// アイテム名
		[SerializeField]
		public UILabel			_itemName;
		[SerializeField]
		public UILabel			_itemNameS;
		// アイテム数
		[SerializeField]
		public UILabel			_itemNum;
		[SerializeField]
		public UILabel			_itemNumS;

		// アイテムアイコン用アトラス
		[SerializeField]
		public UIAtlas			_iconAtlas1;
		[SerializeField]
		public UIAtlas			_iconAtlas2;

		// ステージ選択オブジェクト
		private GameObject		_parentObj		= null;

		/// <summary>
		/// -1 marks a row with no real item; InitSoulStone also sets -1, so callers must use
		/// IsSoulStone to tell the two apart.
		/// </summary>
		private int _itemId				= -1;
		private long _itemCount			= 0;
		private bool _isSoulStone		= false;
		/// <summary>
		/// Only InitItem can set this true, and only for the recovery group; Update can only turn
		/// it back to false.
		/// </summary>
		private bool _isUsable			= false;		// 使用可能か(=アイテムリストから取り除くか)
		/// <summary>
		/// Gates OnTapItem, which clears it after each accepted tap.
		/// </summary>
		private bool _isButtonActive	= false;
	
		private Transform		_myTrans		= null;
		private Collider		_myCollider		= null;
		/// <summary>
		/// Zero or below turns the visibility culling in Update off.
		/// </summary>
		private float			_limitBorder	= 0f;

		private void Awake()
		{
			_myTrans		= this.transform;
			// The GameObject must carry a Collider, because Update and SetListLimitPos use it
			// without a null check.
			_myCollider		= this.gameObject.GetComponent< Collider >();
			_parentObj		= null;
			_itemId			= -1;
			_itemCount		= 0;
			_isUsable		= false;
			_limitBorder	= 0f;
		}


		private void Update()
		{
			// Culling example: with a border of 300, a world Y of 350 or -310 hides the content
			// and disables the collider, and a Y of -120 shows it again. activeSelf is checked
			// first so the state is only switched when it changes.
			if( _limitBorder > 0f )
			{
				float posY	= _myTrans.position.y;
				if( posY > _limitBorder
				||	posY < -_limitBorder )
				{
					if( _nullItem.activeSelf )
					{
						_nullItem.SetActive( false );
						_myCollider.enabled		= false;
					}
				}
				else
				{
					if( _nullItem.activeSelf != true )
					{
						_nullItem.SetActive( true );
						_myCollider.enabled		= true;
					}
				}
			}

			// Rechecked every frame so that, for example, stamina reaching its maximum after a use
			// clears the label without rebuilding the list.
			if( _isUsable )
			{
				bool bEnable = this.CheckUsability( (ItemCode)_itemId, _itemCount );
				if( bEnable == false )
				{
					SetUseLabel( false );
					_isUsable = false;
				}
			}
		}

		/// <summary>
		/// アイテム初期化（フォーマット）
		/// </summary>
		/// <param name="itemId"></param>
		/// <param name="itemNum"></param>
		public void InitItem( GameObject parentObj, int itemId, long itemNum )
		{
			_parentObj		= parentObj;
			_itemId			= itemId;
			_itemCount		= itemNum;

			// アイテムが無い場合は、SpriteをOFFにして戻る
			if( itemId <= 0 || itemId >= 93904 )
			{
				_itemIcon.enabled = false;
				_itemName.text    = string.Empty;
				_itemNum.text     = string.Empty;
				_itemNumS.text    = string.Empty;
				_itemNameS.text   = string.Empty;

				_isButtonActive	  = false;

				return;
			}

			string iconName	= string.Empty;
			string itemName	= string.Empty;

			// Supplies both the sprite name and the display name; the count is passed along too.
			ItemTreasureBox.GetIconName( TreasureKind.item, _itemId, itemNum, out iconName, out itemName );

			// リストにアイテム情報を設定
			if( _itemId == (int)ItemCode.CASINO_COIN )
			{
				_itemName.text	= itemName;
				_itemNameS.text	= itemName;
				// The clamp only affects the shown text and leaves _itemCount unchanged;
				// 12,345,678 coins display as "×9,999,999". The "#,0" format adds group
				// separators.
				if( itemNum >= 9999999 )
				{
					itemNum	= 9999999;
				}

				_itemNum.text	= "×" + itemNum.ToString( "#,0" );
				_itemNumS.text	= "×" + itemNum.ToString( "#,0" );
			}
			else
			{
				_itemName.text	= itemName;
				_itemNameS.text	= itemName;
				_itemNum.text	= "×" + itemNum.ToString( "#,0" );
				_itemNumS.text	= "×" + itemNum.ToString( "#,0" );
			}


			// Iconをアトラスから取得し、設定
			if( _iconAtlas2.GetSprite( iconName ) != null )
			{
				_itemIcon.atlas = _iconAtlas2;
			}
			else
			{
				_itemIcon.atlas = _iconAtlas1;
			}

			_itemIcon.spriteName = iconName;
			_itemIcon.enabled = true;

			// アイテムごとに設定を使い分ける
			_isUsable = false;
			// Three groups. Recovery items become tappable and take their usable flag from
			// CheckUsability. The listed tickets, boosts and coins, plus any id at or above
			// SP_TICKET_01, become tappable but never usable. Everything else cannot be tapped.
			if( _itemId == (int)ItemCode.STAMINA_01 || _itemId == (int)ItemCode.STAMINA_02 || _itemId == (int)ItemCode.CUT_STAMINA || _itemId == (int)ItemCode.GUTS_01
			||	_itemId == (int)ItemCode.GUTS_02 || _itemId == (int)ItemCode.PIPE_01 || _itemId == (int)ItemCode.PIPE_02 || _itemId == (int)ItemCode.STATUE_01
			)
			{
				// 設定完了
				_isButtonActive	= true;
				_isUsable		= CheckUsability( (ItemCode)_itemId, itemNum );
			}
			else if( _itemId == (int)ItemCode.REVIVAL_01 || _itemId == (int)ItemCode.REVIVAL_02 || _itemId == (int)ItemCode.PREMIUM_TICKET || _itemId == (int)ItemCode.CAMPAIGN_TICKET || _itemId == (int)ItemCode.TICKET_03
			||	_itemId == (int)ItemCode.SSR_TRADE_TICKET || _itemId == (int)ItemCode.SSR_TRADE_TICKETG || _itemId == (int)ItemCode.SSR_TRADE_TICKETW || _itemId == (int)ItemCode.SSR_TRADE_TICKET_BEGINNER
			||	_itemId == (int)ItemCode.RING || _itemId == (int)ItemCode.CASINO_COIN || _itemId == (int)ItemCode.HORNOR_01 || _itemId == (int)ItemCode.GACHA_COIN
			||	_itemId == (int)ItemCode.ATK_UP_01 || _itemId == (int)ItemCode.DEF_UP_01 || _itemId == (int)ItemCode.SPD_UP_01 || _itemId == (int)ItemCode.COST_UP_SILVER_01
			||	_itemId == (int)ItemCode.COST_UP_SILVER_02 || _itemId == (int)ItemCode.COST_UP_SILVER_03 || _itemId == (int)ItemCode.COST_UP_GOLD_01 || _itemId == (int)ItemCode.COST_UP_GOLD_02
			||	_itemId == (int)ItemCode.COST_UP_GOLD_03 || _itemId == (int)ItemCode.EXP_UP_01 || _itemId == (int)ItemCode.EXP_UP_02
			||	_itemId >= (int)ItemCode.SP_TICKET_01
			)
			{
				// 設定完了
				_isButtonActive	= true;
			}
			else
			{
				_isButtonActive	= false;
			}

			SetUseLabel( _isUsable );

			_isSoulStone = false;
		}

		/// <summary>
		/// リスト描画下限Y座標を設定する
		/// </summary>
		/// <param name="posY">Position y.</param>
		public void SetListLimitPos( float posY )
		{
			// Forces the shown state first; Update then culls against the new border. A border of
			// 0 or less leaves the row shown permanently.
			_nullItem.SetActive( true );
			_myCollider.enabled		= true;
			_limitBorder	= posY;
		}

		/// <summary>
		/// 魂石（一括変換の疑似アイテム）を初期化
		/// </summary>
		/// <param name="parentObj"></param>
		/// <param name="stoneNum"></param>
		public void InitSoulStone( GameObject parentObj, int stoneNum )
		{
			_parentObj		= parentObj;

			_itemId			= -1;
			// Only the sprite name is set here, so the atlas stays whichever one the prefab or the
			// last InitItem assigned.
			_itemIcon.spriteName	= ItemTreasureBox._fairyStone;
			_itemName.text			= ItemTreasureBox._fairyStoneName;
			_itemNameS.text			= ItemTreasureBox._fairyStoneName;
			_itemNum.text			= "×" + stoneNum.ToString( "#,0" );
			_itemNumS.text			= "×" + stoneNum.ToString( "#,0" );

			// 設定完了
			_isButtonActive			= true;

			// テキストを設定
			SetUseLabel( false );

			_isSoulStone			= true;
		}


		public bool IsSoulStone()
		{
			return _isSoulStone;
		}

		public int GetItemId()
		{
			return _itemId;
		}

		public bool IsUseable()
		{
			return _isUsable;
		}

		/// <summary>
		/// Lets the parent re-arm the row after OnTapItem disarmed it.
		/// </summary>
		public void EnableButton( bool enable )
		{
			_isButtonActive		= enable;
		}


		/// <summary>
		/// アイテム使用条件を満たしているか
		/// </summary>
		/// <param name="item"></param>
		/// <param name="itemNum"></param>
		/// <returns></returns>
		private bool CheckUsability( ItemCode item, long itemNum )
		{
			// Usability rules: STAMINA_01 and CUT_STAMINA need stamina below its maximum,
			// STAMINA_02 always passes, GUTS items need power below its maximum, PIPE_02 needs
			// conquest to be playable, STATUE_01 needs a count above zero, and every other code
			// fails.
			switch( item )
			{
			case ItemCode.STAMINA_01:
			case ItemCode.CUT_STAMINA:
				// スタミナ回復
				int staminaNow	= DataManager.user.player.staminaNow;
				int staminaMax	= DataManager.user.player.staminaMax;
				if( staminaNow < staminaMax )
				{
					return true;
				}
				return false;
			case ItemCode.STAMINA_02:		// スタミナ回復(平常時)
				// 第一引数はスタミナ自然回復に任せる
				return true;
			case ItemCode.GUTS_01:
			case ItemCode.GUTS_02:
				int powerNow	= DataManager.user.player.powerNow;
				int powerMax	= DataManager.user.player.powerMax;
				if( powerNow < powerMax )
				{
					return true;
				}
				return false;
			case ItemCode.PIPE_01:
				// PIPE_01 compares braveNow with the current event's cmdMax, or with 6 when there
				// is no event data. With no event, a braveNow of 5 is usable and 6 is not.
				if( DataManager.conquest != null && DataManager.conquest.isConquestPlayable() )
				{
					int braveNow	= DataManager.conquest.braveNow;
					int braveMax	= 6;
					if( DataManager.conquest.getCurrentCoquestEventData() != null )
					{
						braveMax	= DataManager.conquest.getCurrentCoquestEventData().cmdMax;
					}
					if( braveNow < braveMax )
					{
						return true;
					}
				}
				return false;
			case ItemCode.PIPE_02:
				// パイプ回復
				if( DataManager.conquest != null && DataManager.conquest.isConquestPlayable() )
				{
					return true;
				}
				return false;
			case ItemCode.STATUE_01:
				if( itemNum > 0 )
				{
					return true;
				}
				return false;
			default:
				return false;
			}
		}

		/// <summary>
		/// アイテム選択
		/// </summary>
		public void OnTapItem()
		{
			// ステージ選択オブジェクトが登録されていない場合は何もしない
			if( _parentObj == null ) { return; }
			// The flag is cleared before SendMessage, so repeated taps are ignored until the
			// parent calls EnableButton or the row is re-initialised.
			if( !_isButtonActive ) {return;}

			// アイテム選択ボタンアクティブOFF
			SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
			_isButtonActive = false;

			// SendMessage with default options expects the parent to have an OnTapItem method;
			// Unity logs an error when no receiver exists.
			_parentObj.SendMessage( "OnTapItem", this );
		}

		/// <summary>
		/// 使用済みラベルを、引数に従って表示・非表示にする
		/// </summary>
		/// <param name="isActive"></param>
		private void SetUseLabel( bool isActive )
		{
			// The use label is optional on the prefab, so a missing one is skipped.
			if( _useLabel != null )
			{
				_useLabel.SetActive( isActive );
			}
		}

}
