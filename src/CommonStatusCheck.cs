/*
 * Shows the blocking dialogs that gate an action on a resource: AP before a quest, soul power
 * before a raid, a challenge key, and card-slot capacity. The Check methods return false when the
 * stock is short and open either a recovery-item panel or a message dialog, which may lead on to
 * the coin shop. Recovery runs through DataManager.accessor server calls. Their callbacks show a
 * result dialog and then resume the blocked action, by sending OnTouchQuest with the stored quest
 * digest, by invoking the stored soul callback, or by raising OnCommonStatusCheckExec. Every panel
 * is created under _nullCommonDialog and tracked in one field per kind, and IsDispWindow reads
 * those fields.
 */
using UnityEngine;


public class CommonStatusCheck : MonoBehaviour {

	/// <summary>
	/// CoinShop only tells MODE_CARD_EXPAND apart from the rest; every other value gets the same
	/// close handler.
	/// </summary>
	private enum CoinShopMode {
		MODE_STAMINA,
		MODE_SOUL,
		MODE_BRAVE,
		MODE_CARD_EXPAND,
		MAX
	};

	/// <summary>
	/// Parent object under which every dialog, shop, recovery and effect panel created here is
	/// added with NGUITools.AddChild.
	/// </summary>
	public GameObject	_nullCommonDialog;
	/// <summary>
	/// Holds at most one common dialog at a time. CreateCommonDialog reuses it and
	/// DismissCommonDialog clears it, and while it is non-null IsDispWindow reports true.
	/// </summary>
	private PanelCommonDialog	_commonDialog = null;
	private PanelCoinShop		_panelCoinShop = null;
	private PanelCardNumOver	_panelCardNumOver = null;
	private PanelRecoverSelect	_panelRecoverSelect = null;
	private PanelFeverEffect	_feverEffect = null;

	/// <summary>
	/// Quest digest kept after CheckAP finds AP short, so the dialogs shown after a recovery can
	/// resend OnTouchQuest with it; it is set to null once CheckAP passes.
	/// </summary>
	private QuestDigest _checkAPDigest = null;

	/// <summary>
	/// ItemUseType of the current _panelRecoverSelect, which CreateRecoverSelect compares to decide
	/// whether the panel can be reused.
	/// </summary>
	private PanelRecoverSelect.ItemUseType _listType;

	// 復活しなかったケース用のコールバック
	private System.Action _recoverSoulCallback = null;

	public delegate void CommonStatusCheckExecDelegate();
	/// <summary>
	/// Raised through Exec after a challenge key recovery succeeds, or after the server reports the
	/// keys already full.
	/// </summary>
	public event CommonStatusCheckExecDelegate OnCommonStatusCheckExec;

	/// <summary>
	/// Reports true while a fever effect, common dialog or card-count panel exists, judged only by
	/// its field being non-null, or while the recovery panel reports its own window as shown; the
	/// coin shop field is not consulted.
	/// </summary>
	public bool IsDispWindow()
	{
		if( _feverEffect != null )
		{
			return true;
		}
		
		if( _commonDialog != null )
		{
			// ダイアログ表示中
			return true;
		}

		if( _panelCardNumOver != null )
		{
			// カード数オーバー確認中
			return true;
		}

		if( _panelRecoverSelect != null &&
			_panelRecoverSelect.IsDispWindow() )
		{
			// APの消費アイテム 選択ウインドウ表示中
			return true;
		}
		return false;
	}

	// 共通ダイアログ生成
	void CreateCommonDialog()
	{
		// Instantiates the prefab only when no dialog is held, so repeated calls reconfigure the
		// same dialog.
		if( _commonDialog == null )
		{
			GameObject prefab = Resources.Load<GameObject>("2D/Prefab/Common/Panel_Common");
			GameObject obj = NGUITools.AddChild(_nullCommonDialog, prefab);
			obj.name = "Panel_Common";
			_commonDialog = obj.GetComponent<PanelCommonDialog>();
		}
	}

	// 共通ダイアログ破棄
	void DismissCommonDialog()
	{
		// Same as the overload with an empty name, which plays no sound.
		DismissCommonDialog("");
	}
	
	void DismissCommonDialog(string seName)
	{
		// An empty name plays nothing. The dialog is closed and the field cleared either way, so
		// the next CreateCommonDialog builds a new one.
		if( seName.Length > 0 )
		{
			SoundManager.GetSePlayer().PlaySE(seName);
		}

		if( _commonDialog != null )
		{
			_commonDialog.Dismiss(true);
			_commonDialog = null;
		}
	}

	/// <summary>
	/// AP消費チェック
	/// </summary>
	/// <returns><c>true</c>, AP消費可能</returns>
	/// <param name="useVal">減らすAP数.</param>
	public bool CheckAP( int useVal, QuestDigest digest )
	{
		// Stored before the check, so every path that leaves AP short keeps the digest for the
		// retry after recovery.
		_checkAPDigest = digest;

		// Returns true when useVal is zero or less or when staminaNow covers it. Otherwise it
		// returns false at once, leaving a recovery panel or a dialog on screen to resolve the
		// shortage asynchronously.
		if( useVal > 0 && DataManager.user.player.staminaNow - useVal < 0 ){

			string msg = "";
			string okBtn = "";
			string cancelBtn = "";

			// 最大AP確認
			int maxAp = DataManager.user.player.staminaMax;

			// 最大でなくても現在の値が超えている事がざらりとあり
			if( DataManager.user.player.staminaNow > maxAp ){
				// The ceiling is the larger of staminaMax and staminaNow.
				maxAp = DataManager.user.player.staminaNow;
			}

			// If even the ceiling is below useVal, no recovery can help, so only an OK message is
			// shown. Example: staminaMax 50, staminaNow 60 and useVal 70 give a ceiling of 60, and
			// this message appears.
			if( useVal > maxAp ){
				// ユーザーレベルより使用APが多い場合
				msg = "任務所需的最大AP不足。\n請再選擇一次。";
				okBtn = "OK";
			}else{

				// 必要AP消費アイテムを算出
				long cutStaminaNum = DataManager.user.player.GetItemNum(ItemCode.CUT_STAMINA);
				// Cut-stamina items needed is the shortfall divided by the per-item recovery,
				// rounded up. Example: useVal 30, staminaNow 12 and cut_stamina_recover 5 give a
				// shortfall of 18; 18 / 5 is 3 with remainder 3, so itemNum becomes 4.
				int insufficientAP = useVal - DataManager.user.player.staminaNow;
				int itemNum = insufficientAP / DataManager.config.cut_stamina_recover;
				if( insufficientAP % DataManager.config.cut_stamina_recover > 0 ) {
					itemNum ++;
				}

				long item1 = DataManager.user.player.GetItemNum(ItemCode.STAMINA_01);
				int soulStone = DataManager.user.player.soulStone;
				
				long item2 = 0;
				// STAMINA_02 stock counts only when a cover exists, is open and is not the
				// prologue; otherwise it stays 0 and cannot unlock the panel.
				if( 
					DataManager.cover != null && 
					DataManager.cover.isOpen && 
					DataManager.gameinfo.cover.isPrologue == false)
				{
					// プロローグMAP以外で、アイテム対象にしてる
					item2 = DataManager.user.player.GetItemNum(ItemCode.STAMINA_02);
				}
				
				// Any stamina item, any soul stone, or enough cut-stamina items opens the
				// selection panel with useVal. msg stays empty, so no dialog is shown on this
				// path.
				if( item2 > 0 || item1 > 0 || soulStone > 0 || cutStaminaNum >= itemNum ){
					//AP消費アイテム選択ウィンドウを表示
					CreateRecoverSelect( PanelRecoverSelect.ItemUseType.Normal );
					_panelRecoverSelect.Initialize( this.gameObject, PanelRecoverSelect.ItemUseType.Normal, useVal );
					_panelRecoverSelect.BringIn(null);
				}else{
					msg = NGUIFontColorTag.red + "ＡＰが不足しています！" + NGUIFontColorTag.end + "\n\n";
					okBtn = "OK";

					// With purchase enabled a cancel text is set, and the dialog callback tests
					// that text to decide that OK means buying.
					if( DataManager.gameinfo.settings.purchase ){

						// コインによる回復処理へ誘導
						msg += "ＡＰ回復のために\n精霊石を購入しますか？";
						okBtn = "購入";
						cancelBtn = "不要";
					}else{
						okBtn = "OK";
					}
				}
			}

			// Skipped when the selection panel was opened instead.
			if( msg.Length > 0 ){
				
				CreateCommonDialog();
				_commonDialog.SetCommonDialog( (bool sel)=>{
					if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
					
					// A non-empty cancel text means OK was the purchase button; without it, OK
					// only closes the dialog.
					if( sel && cancelBtn.Length > 0 ) {
						// ＡＰ回復のために精霊石を購入する
						CoinShop( CoinShopMode.MODE_STAMINA );
					}else {
						SoundManager.GetSePlayer().PlaySE("SE_CANCEL");
						// 閉じるだけ
						DismissCommonDialog();
					}
				}, PanelCommonDialog.TitleType.None, string.Empty, msg, true, (cancelBtn != string.Empty), false);
				_commonDialog.SetOKButtonTxt(okBtn);
				_commonDialog.SetCancelButtonTxt(cancelBtn);
			}
			return false;
		}
		_checkAPDigest = null;
		
		return true;
	}
	
	/// <summary>
	/// 生体力(戦魂力)チェック
	/// </summary>
	/// <returns><c>true</c>, 生体力消費可能</returns>
	/// <param name="useVal">減らす生体力(戦魂力)数.</param>
	public bool CheckSoul( int useVal, System.Action recoverSoulCallback )
	{
		// Stored before the check, so a later successful recovery in RecoverSoul can invoke it.
		_recoverSoulCallback = recoverSoulCallback;
		
		bool ret = true;
		string msg = "";
		string okBtn = "";
		string cancelBtn = "";
		// Returns false whenever powerNow is below useVal and true otherwise. The result is fixed
		// before the user answers any dialog.
		if( useVal > 0 && DataManager.user.player.powerNow - useVal < 0 ){

			// 必要生体力消費アイテムを算出
			long item1 = DataManager.user.player.GetItemNum(ItemCode.GUTS_01);
			long item2 = DataManager.user.player.GetItemNum(ItemCode.GUTS_02);
			int soulStone = DataManager.user.player.soulStone;
			
			if( item1 > 0 || item2 > 0 || soulStone > 0){
				CreateRecoverSelect( PanelRecoverSelect.ItemUseType.Raid );
				// Raid panels are initialised with 1 rather than useVal.
				_panelRecoverSelect.Initialize( this.gameObject, PanelRecoverSelect.ItemUseType.Raid, 1 );
				_panelRecoverSelect.BringIn(null);
			}else{
				msg = NGUIFontColorTag.red + daRaid.RaidStaminaName + "が不足しています！" + NGUIFontColorTag.end + "\n\n";
				if( DataManager.gameinfo.settings.purchase ){
					// コインによる回復処理へ誘導
					msg += daRaid.RaidStaminaName + "回復のために\n精霊石を購入しますか？";
					okBtn = "購入";
					cancelBtn = "不要";
				}else{
					okBtn = "OK";
				}
			}

			if( msg.Length > 0 ){
				
				CreateCommonDialog();
				_commonDialog.SetCommonDialog( (bool sel)=>{
					if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
					
					// Same button test as in CheckAP: OK means purchase only when a cancel text
					// was set.
					if( sel && cancelBtn.Length > 0 ) {
						// かみさま復活のために精霊石を購入する
						CoinShop( CoinShopMode.MODE_SOUL );
					}else {
						ret = false;
						SoundManager.GetSePlayer().PlaySE("SE_CANCEL");
						// 閉じる
						DismissCommonDialog();
					}
				}, PanelCommonDialog.TitleType.None, string.Empty, msg, true, (cancelBtn != string.Empty), false);
				_commonDialog.SetOKButtonTxt(okBtn);
				_commonDialog.SetCancelButtonTxt(cancelBtn);
			}
			ret = false;
		}
		return ret;
	}

	/// <summary>
	/// カード枠数オーバー時のメッセージを表示する
	/// </summary>
	public void SetCardNumOverWarning(){
		// Creates the card-count panel once and keeps it until its close callback clears the
		// field.
		if( _panelCardNumOver == null ){
			GameObject obj = Resources.Load<GameObject>("2D/Prefab/Common/Panel_CardNumOver");
			GameObject go = NGUITools.AddChild(_nullCommonDialog,obj);
			if( go != null ){
				_panelCardNumOver = go.GetComponent<PanelCardNumOver>();
			}
		}
		if( _panelCardNumOver != null ){
			_panelCardNumOver.Initialize();
			
			// The first callback acts on the chosen button and then dismisses the panel. The
			// second runs on close and releases the field, so IsDispWindow stops reporting the
			// panel.
			_panelCardNumOver.BringIn( ( PanelCardNumOver.ExecType ret)=> {
				if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
				
				switch( ret ){
					case PanelCardNumOver.ExecType.Sell:
						// Set before the sequence change so the Sell sequence can read it.
						PanelSell.isBeginCharaSell = true;
						SequenceManager.ChangeSequence("Sell");
						break;
					case PanelCardNumOver.ExecType.Expand:
						ExpandCardMaxNum();
						break;
					case PanelCardNumOver.ExecType.Cancel:
					case PanelCardNumOver.ExecType.Max:
						break;
				}
				// Dismisses the panel after every choice, including Cancel.
				_panelCardNumOver.Dismiss();
			}, ( PanelCardNumOver.ExecType ret) => {
				// 閉じる
				_panelCardNumOver = null;
			});
		}
	}

	/// <summary>
	/// Closes any common dialog first, then opens the coin shop, creating it once and reusing it
	/// after that.
	/// </summary>
	void CoinShop( CoinShopMode mode )
	{
		// 現在のダイアログを閉じる
		DismissCommonDialog();

		if( _panelCoinShop == null ) {
			
			GameObject obj = Resources.Load<GameObject>("2D/Prefab/Shop/Null_CoinShop");
			GameObject go = NGUITools.AddChild( _nullCommonDialog, obj );
			
			_panelCoinShop = go.GetComponent<PanelCoinShop>();

		}
		// The close callback is a method name on this GameObject, so renaming ExpandCardMaxNum or
		// OnCoinShopClose breaks the link. Card expansion reopens its own dialog after the shop
		// closes, so stones just bought can be spent.
		if( mode == CoinShopMode.MODE_CARD_EXPAND ) {
			//コインショップを閉じたら
			_panelCoinShop.setCloseCallback(this.gameObject, "ExpandCardMaxNum");
		} else {
			_panelCoinShop.setCloseCallback(this.gameObject, "OnCoinShopClose");
		}
		//コインショップを表示
		_panelCoinShop.BringIn(UtilLoginBonus.VipBonusType.NONE);
	}
	//コインショップを閉じた時
	void OnCoinShopClose()
	{
	}

	// カード数拡張ダイアログ
	void ExpandCardMaxNum()
	{
		// With no soul stones it offers the shop when purchase is enabled, and otherwise shows the
		// shortage message. With stones it asks for confirmation, showing the current cardMax and
		// cardMax + 5, for example 40 and 45.
		CreateCommonDialog();
		int soulStone = DataManager.user.player.soulStone;
		// 精霊石を持っていない
		if( soulStone <= 0 ){

			// 精霊石を商店で購入可能か？
			if( DataManager.gameinfo.settings.purchase ){

				_commonDialog.SetCommonDialog( (bool ret)=>{
					if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
					
					DismissCommonDialog();
					if( ret ){
						SoundManager.GetSePlayer().PlaySE("SE_FIX");
						CoinShop( CoinShopMode.MODE_CARD_EXPAND );
					}else{
						SoundManager.GetSePlayer().PlaySE("SE_CANCEL");
					}
				}, PanelCommonDialog.TitleType.None, string.Empty, "精靈石不夠。\n要購買精靈石嗎？", true, true, false );
				_commonDialog.SetOKButtonTxt("是");
				_commonDialog.SetCancelButtonTxt("否");
			}else{

				ErrorStoneShortage();
			}
		}else{

			// 確認を取る
			string strCardMax = DataManager.user.player.cardMax.ToString();
			// 1個消費して5枠追加する
			string msg = "使用1個" + NGUIFontColorTag.green + "精靈石" + NGUIFontColorTag.end + "擴充聖靈欄位\n" + 
				strCardMax + "張　→　" + NGUIFontColorTag.red + (DataManager.user.player.cardMax + 5) + "張" + NGUIFontColorTag.end +
					"\n（所持精靈石 " + soulStone + "個）\n\n可以嗎？";
			_commonDialog.SetCommonDialog( (bool sel)=>{
				if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
				
				DismissCommonDialog();
				if( sel ){
					SoundManager.GetSePlayer().PlaySE("SE_FIX");
					SequenceManager.ShowProgressIcon(true);
					// The progress icon is hidden before the destroyed check, so it is turned off
					// even when the callback returns early.
					DataManager.accessor.extendCardBox( (DP_RESULT res)=> {
						SequenceManager.ShowProgressIcon(false);
						if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
						// On OK the message reads cardMax again after the call.
						// ERR_USER_OVER_CARD_MAX_LIMIT leads to the Compose sequence in
						// ComposeMain mode, and any other result shows the stone shortage message.
						if( res == DP_RESULT.OK ){
							// OKだけ
							CreateCommonDialog();
							_commonDialog.SetCommonDialog( (bool r)=>{
								if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
								
								SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
								DismissCommonDialog();
							}, PanelCommonDialog.TitleType.None, string.Empty, "角色持有數可擴大到最多" + DataManager.user.player.cardMax + "張！", true, false, false );
							_commonDialog.SetOKButtonTxt("OK");
						}else if( res == DP_RESULT.ERR_USER_OVER_CARD_MAX_LIMIT ){
							msg = "超過角色持有數上限。\n\n";
							msg += "請合成/出售來減少聖靈";

							CreateCommonDialog();
							_commonDialog.SetCommonDialog( (bool ret)=>{
								if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
								
								DismissCommonDialog();
								SeqCompose._sceneOpenMode = SeqCompose.SceneOpenMode.ComposeMain;
								SequenceManager.ChangeSequence("Compose");
							}, PanelCommonDialog.TitleType.None, string.Empty, msg, true, false, false );
							_commonDialog.SetOKButtonTxt("合成/出售");
						}else{
							ErrorStoneShortage();
						}
					});
				}else{
					SoundManager.GetSePlayer().PlaySE("SE_CANCEL");
				}
			}, PanelCommonDialog.TitleType.None, string.Empty, msg, true, true, false );
			_commonDialog.SetOKButtonTxt("擴大");
			_commonDialog.SetCancelButtonTxt("取消");
		}
	}

	/// <summary>
	/// 精霊石が足りない旨を表示する
	/// </summary>
	void ErrorStoneShortage(){
		
		CreateCommonDialog();
		
		// 精霊石不足
		string msg = "精靈石不足。";
		
		// The shop hint is added only when purchase is enabled.
		if( DataManager.gameinfo.settings.purchase ){
			msg += "\n精靈石能在商店購買。";
		}
		
		_commonDialog.SetCommonDialog( (bool res)=>{
			if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
			
			DismissCommonDialog("SE_TOUCH");
		}, PanelCommonDialog.TitleType.None, string.Empty, msg, true, false, false);
		_commonDialog.SetOKButtonTxt("OK");
	}

	/// <summary>
	/// 消費アイテム選択 ウィンドウ生成
	/// </summary>
	/// <param name="type">ウィンドウ種別</param>
	void CreateRecoverSelect( PanelRecoverSelect.ItemUseType type )
	{
		// A panel built for a different ItemUseType is destroyed and rebuilt, while one of the
		// same type is reused as is. Deactivating it first hides it before Unity's deferred
		// destroy runs.
		if( _panelRecoverSelect != null && _listType != type ){
			_panelRecoverSelect.gameObject.SetActive(false);
			NGUITools.Destroy(_panelRecoverSelect.gameObject);
			_panelRecoverSelect = null;
		}

		if( _panelRecoverSelect == null ){
			_listType = type;
			GameObject obj = Resources.Load<GameObject>("2D/Prefab/Map/Panel_RecoverSelect");
			GameObject go = NGUITools.AddChild(_nullCommonDialog, obj);
			_panelRecoverSelect = go.GetComponent<PanelRecoverSelect>();
		}
	}

	/// <summary>
	/// アイテム使用時の表示
	/// </summary>
	void ShowUsedItem( ItemCode itemCode ){
		// アイテム使用、表示
		string itemName = DataManager.item.GetName( (int)itemCode );
		string msg = itemName + "使用。";

		// Builds a fresh dialog directly instead of going through CreateCommonDialog, and points
		// _commonDialog at it.
		GameObject prefab = Resources.Load<GameObject>("2D/Prefab/Common/Panel_Common");
		GameObject obj = NGUITools.AddChild(_nullCommonDialog, prefab);
		_commonDialog = obj.GetComponent<PanelCommonDialog>();
		
		_commonDialog.SetCommonDialog( (bool ret)=>{
			if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
			
			SoundManager.GetSePlayer().PlaySE("SE_TOUCH");

			// Resending OnTouchQuest with the stored digest retries the quest that CheckAP
			// blocked.
			if( _checkAPDigest != null ){
				// クエストをタッチしたのでメッセージを送る
				this.gameObject.SendMessage("OnTouchQuest",_checkAPDigest);
			}

			_commonDialog.Dismiss(true);
			_commonDialog = null;
		}, PanelCommonDialog.TitleType.None, string.Empty, msg, true, false, false);
		
		_commonDialog.SetOKButtonTxt("OK");
	}

	/// <summary>
	/// 体力果実使用時の表示(フィーバー用)
	/// </summary>
	void ShowCoverFeverEffect()
	{
		// Fades the BGM out for the effect; EndFeverEffect fades it back in.
		SoundManager.GetBgmPlayer().FadeOut( 0.2f, 0.3f );
		SoundManager.GetSePlayer().PlaySE("SE_EVENT_OPEN");

		if( _feverEffect == null ){
			GameObject prefab = Resources.Load<GameObject>("2D/Prefab/NetEvent/Touha/Ver3/Panel_Travel_Fever");
			GameObject obj = NGUITools.AddChild(_nullCommonDialog, prefab);
			_feverEffect = obj.GetComponent<PanelFeverEffect>();
		}


		// The effect reports its end by calling EndFeverEffect by name on this GameObject.
		_feverEffect.Initialize( DataManager.cover.fever.type, DataManager.cover.feverText, this.gameObject, "EndFeverEffect" );
	}
	
	/// <summary>
	/// フィーバーのエフェクトのコールバック
	/// </summary>
	void EndFeverEffect(){

		// Clears the pending fever effect on the cover, resumes BGM, retries the blocked quest if
		// a digest is stored, and releases the field so IsDispWindow stops reporting the effect.
		DataManager.cover.clearFeverModeEffect();
		SoundManager.GetBgmPlayer().FadeIn( 0.2f );

		if( _checkAPDigest != null ){
			// クエストをタッチしたのでメッセージを送る
			this.gameObject.SendMessage("OnTouchQuest",_checkAPDigest);
		}
		_feverEffect = null;
	}

	/// <summary>
	/// 戦力増強アイテムの使用
	/// </summary>
	/// <param name="itemCode">Item code.</param>
	void UseStrengthItem( ItemCode itemCode )
	{
		// 現在使用しようとしているのはカバーならばフィーバータイムフラグを渡す
		SequenceManager.ShowProgressIcon(true);
		// The last argument is 1 when a cover exists and its feverMode differs from the enum
		// default, and 0 otherwise.
		DataManager.accessor.useItem( (DP_RESULT res)=> {
			SequenceManager.ShowProgressIcon(false);
			if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
			if( res == DP_RESULT.OK ){

				// Only STAMINA_02 used outside mop-up on a cover takes the fever path. With an
				// effect pending the animation plays; otherwise a text dialog is chosen by
				// isPlayable. Every other successful item goes to ShowUsedItem.
				if( itemCode == ItemCode.STAMINA_02 &&
				   DataManager.cover != null &&	// 0523 モッピー以外からの使用でNULL例外が出た時があるのでチェック
				   DataManager.cover.isMopUp == false
				){
					// カバーAPなら特殊演出の確認
					if( DataManager.cover.hasFeverEffect() ){
						ShowCoverFeverEffect();
					}else{

						// エフェクト無しの場合の文言を生成する
						string msg = "";
						if( DataManager.cover.isPlayable ){
							// プレイ可能な場合
							msg = "FEVER TIME 延長";
						}else{
							msg = "已使用超體力果實。\n";
							msg += NGUIFontColorTag.red + "活動結束、" + NGUIFontColorTag.end + "\n";
							msg += NGUIFontColorTag.red + "FEVER TIME 沒有發生。" + NGUIFontColorTag.end + "\n";
						}

						GameObject prefab = Resources.Load<GameObject>("2D/Prefab/Common/Panel_Common");
						GameObject obj = NGUITools.AddChild(_nullCommonDialog, prefab);
						_commonDialog = obj.GetComponent<PanelCommonDialog>();
						
						_commonDialog.SetCommonDialog( (bool ret)=>{
							if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
							
							_commonDialog.Dismiss(true);
							_commonDialog = null;

							if( _checkAPDigest != null ){
								// クエストをタッチしたのでメッセージを送る
								this.gameObject.SendMessage("OnTouchQuest",_checkAPDigest);
							}
						}, PanelCommonDialog.TitleType.None, string.Empty, msg, true, false, false );
						
						_commonDialog.SetOKButtonTxt("OK");
					}
				}else{
					ShowUsedItem( itemCode );
				}
				
			}else{
				
				// 問題発生
				string msg = "發生錯誤。\n請重新選擇看看\n(Err:" + (int)res +")";
				if( res == DP_RESULT.ERR_USER_FULL_STAMINA ||
				   res == DP_RESULT.ERR_TOO_MANY_RECOVER_ITEM )
				{
					string itemName = DataManager.item.GetName( (int)itemCode );
					if( string.IsNullOrEmpty(itemName) ) {
						itemName  = "道具";
					}
					msg = "AP已全滿，\n" + itemName + "無法使用。";
				}
				else if( res == DP_RESULT.ERR_ITEM_FEVER_FINISHED )
				{
					msg = "FEVER TIMEが終了したため、\n超スタミナの実は使用しませんでした。";
				}
				else
				{
					// その他使用できない場所を選択してしまった
					string itemName = DataManager.item.GetName( (int)itemCode );
					if( itemName.Length == 0 ) {
						itemName  = "道具";
					}
					msg = itemName + "無法使用。\n請再次選擇";
				}
				// This callback only checks that the component is alive; no retry is sent after a
				// failed item use.
				SequenceManager.SetErrorWindow(
					(bool isOk)=>{
						if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
						
					}, msg, "OK", null, false );
			}
		}, (int)itemCode, DataManager.cover == null || DataManager.cover.feverMode == default(FeverType) ? 0 : 1 );
	}

	void RecoverAP( PanelRecoverSelect.RecoverApItem recoverItem ){

		// Defaults to a soul-stone use that still sends STAMINA_01 as the code. Use_Stamina_03
		// switches to CUT_STAMINA with the count read from _panelRecoverSelect, so that panel must
		// still exist here.
		string itemName = "精靈石";
		ITEMUSE_TYPE itemUseType = ITEMUSE_TYPE.USE_STONE;
		int itemCode = (int)ItemCode.STAMINA_01;
		int useNum = 1;

		if( recoverItem == PanelRecoverSelect.RecoverApItem.Use_Stamina_01 )
		{
			itemName = "體力果實";
			itemUseType = ITEMUSE_TYPE.USE_ITEM;
		}
		else if( recoverItem == PanelRecoverSelect.RecoverApItem.Use_Stamina_03 )
		{
			itemName = "體力果切片";
			itemUseType = ITEMUSE_TYPE.USE_ITEM;
			itemCode = (int)ItemCode.CUT_STAMINA;
			useNum = _panelRecoverSelect.GetItemUseNum();
		}
		
		string msg = itemName + "已使用。";

		SequenceManager.ShowProgressIcon(true);
		DataManager.accessor.recoverAP( (DP_RESULT res)=> {
			SequenceManager.ShowProgressIcon(false);
			if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
			// 閉じる
			DismissCommonDialog();
			
			// Any open dialog has just been closed, whatever the result. On OK, and when the
			// server reports AP already full, the blocked quest is retried through OnTouchQuest;
			// the other failures only ask the user to choose again.
			if( res == DP_RESULT.OK ){
				// OKだけ
				CreateCommonDialog();
				_commonDialog.SetCommonDialog( (bool r)=>{
					if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
					
					if( _checkAPDigest != null ){
						// クエストをタッチしたのでメッセージを送る
						this.gameObject.SendMessage("OnTouchQuest",_checkAPDigest);
					}

					DismissCommonDialog("SE_TOUCH");
				}, PanelCommonDialog.TitleType.None, string.Empty, msg, true, false, false );
				_commonDialog.SetOKButtonTxt("OK");
			}else if( res == DP_RESULT.ERR_USER_FULL_STAMINA ){
				
				SequenceManager.SetErrorWindow(
					(bool isOk)=>{
						if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
					if( _checkAPDigest != null ){
						// クエストをタッチしたのでメッセージを送る
						this.gameObject.SendMessage("OnTouchQuest",_checkAPDigest);
					}
				}, "所有AP已回復、\n" + itemName + "無法使用。", "OK", null, false );
				
			}else if( res == DP_RESULT.ERR_TOO_MANY_RECOVER_ITEM ){
				
				// AP回復アイテム使用数が不正
				SequenceManager.SetErrorWindow(
					(bool isOk)=>{
						if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
						
					}, "AP回復，所需消耗數變更，\n請再次選擇。", "OK", null, false );
				
			} else {
				SequenceManager.SetErrorWindow(
					(bool isOK)=>{
						if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
						
					}, itemName + "無法使用、\n AP無法回復。\n請再次選擇", "OK", null, false );
			}
		}, itemUseType, itemCode, useNum );
	}

	// 新規設置のHPUP回復アイテムのリカバーの実装
	void RecoverSoul( PanelRecoverSelect.RecoverSoulItem item ){
		
		// Soul stones go as USE_STONE with item code 0. Any value other than Use_Stone and
		// Use_Guts_01 is treated as GUTS_02.
		ITEMUSE_TYPE itemUseType = ITEMUSE_TYPE.USE_ITEM;
		int itemCode = 0;
		string itemName = "";
		if( item == PanelRecoverSelect.RecoverSoulItem.Use_Stone ){
			itemUseType = ITEMUSE_TYPE.USE_STONE;
			itemName = "精靈石";
		}else if( item == PanelRecoverSelect.RecoverSoulItem.Use_Guts_01 ){
			itemCode = (int)ItemCode.GUTS_01;
			itemName = "魂力果實";
		}else{
			itemCode = (int)ItemCode.GUTS_02;
			itemName = "超魂力果實";
		}
		
		string msg = "使用了道具。";
		if( itemName.Length > 0 ){
			msg = itemName + "已被使用。";
		}
		
		SequenceManager.ShowProgressIcon(true);
		DataManager.accessor.recoverBP( (DP_RESULT res)=> {
			SequenceManager.ShowProgressIcon(false);
			if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
			// On OK and on ERR_USER_FULL_POWER the stored callback runs once and is then cleared,
			// so it cannot fire twice. Other failures leave it in place.
			if( res == DP_RESULT.OK ){
				CreateCommonDialog();
				_commonDialog.SetCommonDialog( (bool r)=>{
					if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
					
					DismissCommonDialog("SE_TOUCH");

					// 回復処理のコールバック呼ぶ
					if( _recoverSoulCallback != null ){
						_recoverSoulCallback();
						_recoverSoulCallback = null;
					}
				}, PanelCommonDialog.TitleType.None, string.Empty, msg, true, false, false );
				_commonDialog.SetOKButtonTxt("OK");
			}else if( res == DP_RESULT.ERR_USER_FULL_POWER ){
				
				SequenceManager.SetErrorWindow(
					(bool isOk)=>{
						if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;

					// 回復処理のコールバック呼ぶ
					if( _recoverSoulCallback != null ){
						_recoverSoulCallback();
						_recoverSoulCallback = null;
					}
				}, "因為" + daRaid.RaidStaminaName + "已經全回復了、\n" + itemName + "無法使用。", "OK", null, false );
				
			} else {
				SequenceManager.SetErrorWindow(
					(bool isOk)=>{
						if( UnityObjectExtensions.IsDestroyedWithAssert(this) ) return;
						
					}, itemName + "無法使用，無法進行\n" + daRaid.RaidStaminaName + "的回復。\n請再嘗試一次", "OK", null, false );
			}
		}, itemUseType, itemCode );
	}
#region [Uzu]
	/// <summary>
	/// 渦の挑戦チェック
	/// </summary>
	/// <returns><c>true</c>, 渦の挑戦消費可能</returns>
	/// <param name="useVal">減らす渦の挑戦数.</param>
	public bool IsEnoughUzuChallengeKey(int useVal)
	{
		// A zero or negative useVal always passes. Example: challengeKeyNow 1 with useVal 2 gives
		// -1, so the method returns false.
		if (useVal > 0 && DataManager.user.player.challengeKeyNow - useVal < 0)
		{
			return false;
		}
		return true;
	}

	public void NotEnoughUzuChallengeKey(int useVal)
	{
		string msg = "";
		
		// 必要AP消費アイテムを算出
		long challengeRecoverNum = DataManager.user.player.GetItemNum(ItemCode.UZU_CHALLENGE_RECOVER);

		// The selection panel opens only when the recovery item stock reaches ChallengeItemUseNum,
		// which is also passed as the count. Otherwise msg is set and an OK dialog reports the
		// shortage.
		if (challengeRecoverNum >= DataManager.Uzu.ChallengeItemUseNum) {
			//AP消費アイテム選択ウィンドウを表示
			CreateRecoverSelect(PanelRecoverSelect.ItemUseType.Uzu);
			_panelRecoverSelect.Initialize(this.gameObject, PanelRecoverSelect.ItemUseType.Uzu, DataManager.Uzu.ChallengeItemUseNum);
			_panelRecoverSelect.BringIn((bool ret)=>{
			});
		}
		else {
			msg = daUzu.ChallengeKeyName + "不足。";
		}
		
		if (msg.Length > 0) {
			
			CreateCommonDialog();
			_commonDialog.SetCommonDialog((bool sel) => {
				if (UnityObjectExtensions.IsDestroyedWithAssert(this)) return;
				
				SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
				// 閉じるだけ
				DismissCommonDialog();
			}, (bool set) => {
			}, PanelCommonDialog.TitleType.None, string.Empty, msg, true, false, false);
			_commonDialog.SetOKButtonTxt("OK");
		}
	}

	/// <summary>
	/// 渦の挑戦復活判定
	/// </summary>
	/// <param name="item"></param>
	void RecoverChallengeKey(PanelRecoverSelect.RecoverChallengeKeyItem item)
	{
		// Follows RecoverSoul's convention: a stone uses item code 0, and the recovery item's name
		// is looked up from DataManager.item.
		ITEMUSE_TYPE itemUseType = ITEMUSE_TYPE.USE_ITEM;
		int itemCode = 0;
		string itemName = string.Empty;
		if (item == PanelRecoverSelect.RecoverChallengeKeyItem.Use_Stone) {
			itemUseType = ITEMUSE_TYPE.USE_STONE;
			itemName = "精靈石";
		} else if(item == PanelRecoverSelect.RecoverChallengeKeyItem.Use_ChallengeRecover)
		{
			itemCode = (int)ItemCode.UZU_CHALLENGE_RECOVER;
			itemName = DataManager.item.GetName( itemCode );
		}
		
		SequenceManager.ShowProgressIcon(true);
		DataManager.accessor.recoverChallengeKey((DP_RESULT res) => {
			SequenceManager.ShowProgressIcon(false);
			if (UnityObjectExtensions.IsDestroyedWithAssert(this)) return;
			// Success and the keys-already-full result both raise OnCommonStatusCheckExec through
			// Exec so that subscribers resume the blocked action, and then close the dialog.
			if (res == DP_RESULT.OK) {
				Exec();
				DismissCommonDialog();
			} else if (res == DP_RESULT.ERR_UZU_KEY_MAX)
			{
				SequenceManager.SetErrorWindow(
					(bool isOk) => {
						if (UnityObjectExtensions.IsDestroyedWithAssert(this)) return;
						Exec();
						DismissCommonDialog();
					}, "已經" + daUzu.ChallengeKeyName + "全部回復，\n" + itemName + "無法使用。", "OK", null, false);

			} else if (res == DP_RESULT.ERR_UZU_RESET_UZU_KEY)
			{
				SequenceManager.SetErrorWindow(
					(bool isOk) => {
						if (UnityObjectExtensions.IsDestroyedWithAssert(this)) return;
						// On the reset result the stored event, area, town, quest and raid
						// navigation state and the selected Uzu info are cleared before the
						// sequence returns to UzuHome.
						DataManager.clientData.goEventArea = 0;
						DataManager.clientData.isEventArea = false;
						DataManager.clientData.goTouhaArea = 0;
						DataManager.clientData.goTowerArea = 0;
						DataManager.clientData.goSpeedrun = 0;
						DataManager.clientData.lastAreaID = -1;
						DataManager.clientData.lastTownID = -1;
						DataManager.clientData.lastQuestID = -1;
						DataManager.clientData.lastPlayedRaidInfo = null;

						DataManager.Uzu.ClearSelectedUzuInfo();
						SequenceManager.ChangeSequence("UzuHome", TransitionType.FadeWait);
					}, "深淵漩渦貌似已經消失了…\n\n道具無法使用。\n", "OK", null, false);
				
			}else{
				// Other failures only close the dialog, without raising the event.
				SequenceManager.SetErrorWindow(
					(bool isOk) => {
					if (UnityObjectExtensions.IsDestroyedWithAssert(this)) return;
					DismissCommonDialog();
				}, itemName + "無法使用，無法進行\n" + daUzu.ChallengeKeyName + "的回復。\n請再嘗試一次", "OK", null, false);
			}
		}, itemUseType, itemCode);
	}
#endregion
	private void Exec()
	{
		// Raises the event only when it has subscribers, since invoking a null event throws.
		if(OnCommonStatusCheckExec != null)
		{
			OnCommonStatusCheckExec();
		}
	}
}
