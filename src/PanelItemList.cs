/*
 * Builds a scrolling list of the items the player owns, read from DataManager, and opens a
 * description or "use this?" dialog when a row is tapped. InitItemList fills the grid, keeps the
 * row objects it already made and adds or destroys rows only as the count changes. OnTapItem picks
 * the text by item code and passes it to SetItemInfo, SetStoneInfo or UseRecoverItem. A confirmed
 * use calls a DataManager.accessor request. Its callback closes the confirmation dialog, which is
 * still open, and rebuilds the list. _commonDialog holds the one shared dialog: CreateCommonDialog
 * makes it on demand, and every close sets the field to null so the next dialog gets a new object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Item list panel component; InitItemList must run before any row exists, since rows are only
/// created there.
/// </summary>
public class PanelItemList : MonoBehaviour {
	/// <summary>
	/// Message object shown instead of the grid when no row is listed.
	/// </summary>
	public GameObject _msgItemNone;
	/// <summary>
	/// Scroll view that is snapped back to its start after each rebuild.
	/// </summary>
	public UIScrollView _dragPanel;
	/// <summary>
	/// Grid whose game object is the parent of every row and is laid out by Reposition.
	/// </summary>
	public UIGrid _listRoot;
	/// <summary>
	/// Parent object for the fever effect panel made in ShowCoverFeverEffect.
	/// </summary>
	public GameObject _nullEffect;

	/// <summary>
	/// Shared dialog; null means none is open, and CreateCommonDialog reuses a non-null one instead
	/// of making a second.
	/// </summary>
	private PanelCommonDialog _commonDialog;
	/// <summary>
	/// Web view dialog for the stone list; it is null again once closed.
	/// </summary>
	private PanelWebDialog _webDialog;
	/// <summary>
	/// Row scripts in display order; when soul stones are owned, index 0 is the soul stone row.
	/// </summary>
	private List<ItemListItem> _listItems;
	/// <summary>
	/// Non-null from the start of the fever effect until EndFeverEffect runs, which IsShowFeverTime
	/// reports.
	/// </summary>
	private PanelFeverEffect _feverEffect;

	/// <summary>
	/// Limit value given to the middle rows by SetListLimitPos.
	/// </summary>
	private float _listBorderY;

	void Awake() {
		_commonDialog = null;
		_feverEffect = null;
		_listItems = new List<ItemListItem>();

		GameObject uiRoot = GameObject.Find("UI_Root");
		if(uiRoot != null) {
			// The border is 400 times UI_Root's y scale, so a scale of 0.5 gives 200; with no
			// UI_Root it is 0.
			_listBorderY = 400 * uiRoot.transform.localScale.y;
		} else {
			_listBorderY = 0;
		}
	}

	/// <summary>
	/// Rebuilds the rows from the player data, reusing existing rows by index and creating or
	/// destroying only the difference. Every request callback calls it again after a use or an
	/// error.
	/// </summary>
	public void InitItemList() {
		//所持しているソウルストーンの個数取得
		int soulStoneCount = DataManager.user.player.soulStone;

		GameObject item = null;
		ItemListItem script = null;
		// Row count from before this rebuild; indexes below it reuse a row and indexes at or above
		// it create one.
		int listItemCount = _listItems.Count;
		int listItemIndex = 0;
		GameObject listRoot = _listRoot.cachedGameObject;

		//ソウルストーン
		GameObject prefab = null;
		// Soul stones take the first row only when the count is positive, so item rows start at
		// index 1 then, otherwise at 0.
		if(soulStoneCount > 0) {
			if(listItemCount == 0) {
				if(prefab == null) {
					prefab = Resources.Load<GameObject>("2D/Prefab/Option/Ver3/ItemListItem");
				}
				item = NGUITools.AddChild(listRoot, prefab);
				item.name = "ItemListItem_000";
				script = item.GetComponent<ItemListItem>();
				_listItems.Add(script);
			} else {
				script = _listItems[0];
			}
			script.InitSoulStone(this.gameObject, soulStoneCount);
			listItemIndex++;
		}

		// Walks the player's item array by index and skips codes that never get a row.
		for(int i = 0; i < DataManager.user.player.item.Length; i++) {
			PlayerItemData itemData = DataManager.user.player.GetItemData(i);

			if(itemData.item_id == (int)ItemCode.POWERPOT_3) continue;
			if(itemData.item_id == (int)ItemCode.BUFF_02_SKILL) continue;
			// Every id at or above CASINO_TICKET_SR is left out, whatever its count.
			if(itemData.item_id >= (int)ItemCode.CASINO_TICKET_SR) continue;
			//超スタミナ
			if(itemData.item_id == (int)ItemCode.STAMINA_02) {
				// STAMINA_02 is listed only while DataManager.cover exists and is open.
				if(DataManager.cover == null || !DataManager.cover.isOpen) continue;
			}
			if (itemData.item_id == (int)ItemCode.BEGINNER_GACHA_SPECIAL_SR) continue;

			bool isShow = false;

			// Only items with a positive count get a row.
			if(itemData.cnt > 0 || isShow) {
				// Once listItemIndex passes the old row count, the prefab is loaded (at most once
				// per call) and a new child is added to the grid.
				if(listItemCount <= listItemIndex) {
					if(prefab == null) {
						prefab = Resources.Load<GameObject>("2D/Prefab/Option/Ver3/ItemListItem");
					}
					item = NGUITools.AddChild(listRoot, prefab);
					// Row names are zero-padded to three digits, so index 3 becomes
					// ItemListItem_003.
					item.name = string.Format("ItemListItem_{0:D3}", listItemIndex);
					script = item.GetComponent<ItemListItem>();
					_listItems.Add(script);
				} else {
					script = _listItems[listItemIndex];
				}

				script.InitItem (this.gameObject, itemData.item_id, itemData.cnt);
				// Each item row gets the border value here; the first and last rows are set back
				// to 0 after the loop.
				script.SetListLimitPos(_listBorderY);
				listItemIndex++;
			}
		}

		// Removes rows left over from the previous build, from the end backwards so RemoveAt does
		// not shift indexes still to visit. Example: 5 old rows and 3 listed now removes index 4,
		// then 3. DestroyImmediate takes them out before Reposition runs below.
		for(int i = listItemCount -1; i >= listItemIndex ; i--) {
			DestroyImmediate(_listItems[i].gameObject);
			_listItems.RemoveAt(i);
		}

		// With no rows the grid is hidden. Otherwise the first and last rows get a limit of 0 (a
		// single row is both), and the grid is laid out and scrolled back to its start.
		if(listItemIndex == 0) {
			//所持アイテムが一つもなかったら「なし」を表示
			_listRoot.cachedGameObject.SetActive(false);
			_msgItemNone.SetActive(true);
		} else {
			//リストの境界を変える
			_listItems[0].SetListLimitPos(0f);
			_listItems[listItemIndex - 1].SetListLimitPos(0f);
			//アイテムある時は通常動作
			_msgItemNone.SetActive(false);
			_listRoot.cachedGameObject.SetActive(true);
			_listRoot.Reposition ();
			// Spring motion is stopped first so ResetPosition is not overridden by a running
			// scroll animation.
			_dragPanel.DisableSpring();
			_dragPanel.ResetPosition();
		}
	}

	void OnTapItem(ItemListItem item) {
		// The soul stone row has its own dialog; every other row is handled by item id.
		if(item.IsSoulStone()) {
			SetStoneInfo(item);
		} else {
			// Ids that reach no case and are below SP_TICKET_01 open no dialog.
			ItemCode itemCode = (ItemCode)item.GetItemId();
			switch (itemCode) {
			case ItemCode.STAMINA_01:
			case ItemCode.GUTS_01:
			case ItemCode.STAMINA_02:
			case ItemCode.GUTS_02:
			case ItemCode.CUT_STAMINA:
				//スタミナ回復系
				string msg = "使用後，";
				// msg starts with a shared prefix, and each recovery item adds its own effect
				// text.
				if(itemCode == ItemCode.STAMINA_01) {
					msg += "AP會回復的神秘果實。\n\n";
				} else if(itemCode == ItemCode.STAMINA_02) {
					int nowSta = DataManager.user.player.staminaNow;
					int maxSta = DataManager.user.player.staminaMax;

					// For STAMINA_02 the first lines can be thrown away: both branches below
					// assign msg again instead of appending.
					if (nowSta >= maxSta * 2) {
						msg += "AP回復\n";
					}
					msg += "FEVER TIME 的時間延長\n";
					msg += "超神奇果實。";
					// When cover is playable and not in mop-up mode, msg restarts with a red line
					// saying AP cannot go past its maximum.
					if((DataManager.cover != null) && DataManager.cover.isPlayable && !DataManager.cover.isMopUp) {
						// 堕天モード適用
						msg = NGUIFontColorTag.red + "AP無法回復超過上限。" + NGUIFontColorTag.end + "\n";
						msg += "使用的話、";
					} else if(nowSta > maxSta) {
						msg = NGUIFontColorTag.red + "AP回超過上限。" + NGUIFontColorTag.end + "\n";
						msg += "超過的部份無法回復。\n";
						msg += "使用的話、";
					}
					msg += "AP回復\n";
					msg += "FEVER TIME 發生或可以延長\n";
					msg += "超級不可思議的果實。\n\n";
				} else if(itemCode == ItemCode.CUT_STAMINA) {
					msg += "恢復了少量的AP喔！\n\n";
				} else if(itemCode == ItemCode.GUTS_01) {
					msg += "恢復３魂力的不可思議果實。\n\n";
				} else {
					msg += "恢復全部魂力的超不可思議果實。\n\n";
				}

				// A usable item goes to the confirm dialog with this text as its first part; an
				// unusable one only shows the text plus its current status.
				if(item.IsUseable()) {
					UseRecoverItem(item, msg);
				} else {
					// Stamina items show the current AP as now/max.
					if(itemCode == ItemCode.STAMINA_01 || itemCode == ItemCode.STAMINA_02 || itemCode == ItemCode.CUT_STAMINA) {
						int nowSta = DataManager.user.player.staminaNow;
						int maxSta = DataManager.user.player.staminaMax;
						msg += "（現在的AP " + nowSta + "/" + maxSta + "）";
					} else if(itemCode == ItemCode.STAMINA_02) {
						// 堕天モード適用
						if((DataManager.cover != null) && DataManager.cover.isPlayable && !DataManager.cover.isMopUp) {
							int nowSta = DataManager.user.player.staminaNow;
							int maxSta = DataManager.user.player.staminaMax;
							msg += "\n\n（現在的AP " + nowSta + "/" + maxSta + "）";
						}
					} else {
						// The remaining items in this case (GUTS_01 and GUTS_02) show soul power
						// as max/max, that is, full.
						int pMax = DataManager.user.player.powerMax;
						msg += "（現在的魂力 " + pMax + "/" + pMax + "）";
					}
					SetItemInfo(item, msg);
				}
				break;
			// Revival items only show where they can be used; they cannot be used from this list.
			case ItemCode.REVIVAL_01:
			case ItemCode.REVIVAL_02:
				//復活
				string restoreMsg = "治療傷者的神秘果實。\n\n";
				restoreMsg += "戰鬥接關時\n";
				restoreMsg += "可以使用喔！\n\n";
				restoreMsg += NGUIFontColorTag.red + "※在主線關卡中使用\n";
				restoreMsg += "隊伍全體的HP跟攻擊力會大幅增加！" + NGUIFontColorTag.end;

				SetItemInfo(item, restoreMsg);
				break;
			case ItemCode.PREMIUM_TICKET:
			case ItemCode.TICKET_03:
				string premiumTicketMsg = "";
				premiumTicketMsg += "在酒館抽轉蛋時\n";
				premiumTicketMsg += "可以使用喔！";
				SetItemInfo(item, premiumTicketMsg);
				break;
			case ItemCode.CAMPAIGN_TICKET:
				string campaignTicketMsg = "";
				campaignTicketMsg += "是在進行專用的轉蛋時\n";
				campaignTicketMsg += "可以使用喔！";
				SetItemInfo(item, campaignTicketMsg);
				break;
			case ItemCode.SSR_TRADE_TICKET:
				string ssrTradeTicketMsg = "";
				ssrTradeTicketMsg += "可以跟專屬網頁上中記載的\n";
				ssrTradeTicketMsg += "ＳＳＲ聖靈交換的兌換券！";
				SetItemInfo(item, ssrTradeTicketMsg);
				break;
			case ItemCode.SSR_TRADE_TICKETG:
				string ssrTradeTicketGMsg = "";
				ssrTradeTicketGMsg += "可以跟專屬網頁上中記載的\n";
				ssrTradeTicketGMsg += "ＳＳＲ聖靈交換的兌換券！";
				SetItemInfo(item, ssrTradeTicketGMsg);
				break;
			case ItemCode.SSR_TRADE_TICKETW:
				string ssrTradeTicketWMsg = "";
				ssrTradeTicketWMsg += "可以跟專屬網頁上中記載的\n";
				ssrTradeTicketWMsg += "ＳＳＲ聖靈交換的兌換券！";
				SetItemInfo(item, ssrTradeTicketWMsg);
				break;
			case ItemCode.SSR_TRADE_TICKET_BEGINNER:
				string ssrTradeTicketBeginnerMsg = "";
				ssrTradeTicketBeginnerMsg += "可以跟專屬網頁上中記載的\n";
				ssrTradeTicketBeginnerMsg += "ＳＳＲ聖靈交換的兌換券！";
				SetItemInfo(item, ssrTradeTicketBeginnerMsg);
				break;
			case ItemCode.RING:
				string changeRing = "";
				changeRing += "在戒指商店交換道具或聖靈時\n";
				changeRing += "可以使用喔。";
				SetItemInfo(item, changeRing);
				break;
			case ItemCode.CASINO_COIN:
				string casinoCoin = "";
				casinoCoin += "在賭場進行挑戰時\n";
				casinoCoin += "可以進行使用喔！";
				SetItemInfo(item, casinoCoin);
				break;
			case ItemCode.HORNOR_01:
				string honorMsg = "";
				honorMsg += "討伐戰商店中與道具或卡片進行\n";
				honorMsg += "交換時可以使用的到喔。";
				SetItemInfo(item, honorMsg);
				break;
			case ItemCode.PIPE_01:
			case ItemCode.PIPE_02:
				//勇気の笛
				string braveMsg = "使用的話、";
				if(itemCode == ItemCode.PIPE_01) {
					braveMsg += "勇氣值可以回復３的不可思議的笛子。\n\n";
				} else if(itemCode == ItemCode.PIPE_02) {
					braveMsg += NGUIFontColorTag.red + "BRAVELY TIME" + NGUIFontColorTag.end + "發動。\n";
					braveMsg += "BRAVELY TIME中時\n";
					braveMsg += "・可以不消耗勇氣值挑戰討伐、\n　可以持續使用全力攻擊\n";
					braveMsg += "・戰鬥中獲得的名譽點數將増加\n";
					braveMsg += "・獎勵據點的出現率提高\n";
					braveMsg += "・BRAVELY TIME結束後、勇氣值會全部回復\n\n";
				}

				if(item.IsUseable()) {
					UseRecoverItem(item, braveMsg);
				} else {
					// Bravery maximum falls back to 6 when there is no current conquest event, and
					// the unusable pipe is shown as max/max.
					int cmdMax = 6;
					if(DataManager.conquest.getCurrentCoquestEventData() != null) {
						cmdMax = DataManager.conquest.getCurrentCoquestEventData().cmdMax;
					}

					braveMsg += "（現在的勇氣值 " + cmdMax + "/" + cmdMax + "）";
					SetItemInfo(item, braveMsg);
				}
				break;
			case ItemCode.GACHA_COIN:
				string coinMsg = "收集500枚後\n可以進行一次轉蛋唷！";
				SetItemInfo(item, coinMsg);
				break;
			case ItemCode.EXP_UP_01:
			case ItemCode.EXP_UP_02:
				string expUpMsg = "如果使用的話";
				expUpMsg += "2小時內，在需要消費AP的任務中\n";
				expUpMsg += "能提升角色經驗值的神奇人偶。\n\n";
				expUpMsg += NGUIFontColorTag.red + "※在挑戰任務\n";
				expUpMsg += "無法獲得角色經驗值。" + NGUIFontColorTag.end + "\n\n";
				expUpMsg += "選擇出擊隊伍時就能使用喔！";
				SetItemInfo(item, expUpMsg);
				break;
			// Cost-up scrolls differ only in duration text by tier; the cost value in the text
			// comes from daItem.CostUpSilverNum.
			case ItemCode.COST_UP_SILVER_01:
			case ItemCode.COST_UP_SILVER_02:
			case ItemCode.COST_UP_SILVER_03:
				string costUpSilverMsg = "如果使用的話";
				if(itemCode == ItemCode.COST_UP_SILVER_01) {
					costUpSilverMsg += "3天內能將隊伍的最大COST變為\n";
				} else if(itemCode == ItemCode.COST_UP_SILVER_02) {
					costUpSilverMsg += "7天內能將隊伍的最大COST變為\n";
				} else if(itemCode == ItemCode.COST_UP_SILVER_03) {
					costUpSilverMsg += "30天內能將隊伍的最大COST變為\n";
				}
				costUpSilverMsg += daItem.CostUpSilverNum + "的神奇卷軸。\n\n";
				costUpSilverMsg += NGUIFontColorTag.red + "※目前最大COST在" + daItem.CostUpSilverNum + "以上時，\n將轉換為隊伍最大COST增加1的效果。" + NGUIFontColorTag.end + "\n\n";
				costUpSilverMsg += "編排隊伍時就能使用喔！";
				SetItemInfo(item, costUpSilverMsg);
				break;
			// Same layout as the silver scrolls, using daItem.CostUpGoldNum.
			case ItemCode.COST_UP_GOLD_01:
			case ItemCode.COST_UP_GOLD_02:
			case ItemCode.COST_UP_GOLD_03:
				string costUpGoldMsg = "如果使用的話";
				if(itemCode == ItemCode.COST_UP_GOLD_01) {
					costUpGoldMsg += "3天內能將隊伍的最大COST變為\n";
				} else if(itemCode == ItemCode.COST_UP_GOLD_02) {
					costUpGoldMsg += "7天內能將隊伍的最大COST變為\n";
				} else if(itemCode == ItemCode.COST_UP_GOLD_03) {
					costUpGoldMsg += "30天內能將隊伍的最大COST變為\n";
				}
				costUpGoldMsg += daItem.CostUpGoldNum + "的神奇卷軸。\n\n";
				costUpGoldMsg += NGUIFontColorTag.red + "※目前最大COST在" + daItem.CostUpGoldNum + "以上時，\n將轉換為隊伍最大COST增加1的效果。" + NGUIFontColorTag.end + "\n\n";
				costUpGoldMsg += "編排隊伍時就能使用喔！";
				SetItemInfo(item, costUpGoldMsg);
				break;
			// Info only; the text picks ATK, HP or movement speed by item code.
			case ItemCode.ATK_UP_01:
			case ItemCode.DEF_UP_01:
			case ItemCode.SPD_UP_01:
				string ownerUpMsg = "如果使用的話";
				if(itemCode == ItemCode.ATK_UP_01) {
					ownerUpMsg += "能在10分鐘之內間提升全體同伴\n";
					ownerUpMsg += "之ATK的神奇藥物。\n\n";
					ownerUpMsg += "※有效時間中，一部份的任務\n無法更新記錄。\n\n";
					ownerUpMsg += "選擇出擊隊伍時就能使用喔！";
				} else if(itemCode == ItemCode.DEF_UP_01) {
					ownerUpMsg += "能在10分鐘之內間提升全體同伴\n";
					ownerUpMsg += "之HP的神奇藥物。\n\n";
					ownerUpMsg += "※有效時間中，一部份的任務\n無法更新記錄。\n\n";
					ownerUpMsg += "選擇出擊隊伍時就能使用喔！";
				} else {
					ownerUpMsg += "能在10分鐘之內間提升全體同伴\n";
					ownerUpMsg += "之移動速度的神奇藥物。\n\n";
					ownerUpMsg += "※有效時間中，一部份的任務\n無法更新記錄。\n\n";
					ownerUpMsg += "選擇出擊隊伍時就能使用喔！";
				}
				SetItemInfo(item, ownerUpMsg);
				break;
			case ItemCode.STATUE_01:
				string expUpCounts = string.Empty;
				int expUpSecond = DataManager.config.exp_up;
				// exp_up is in seconds and integer division drops the remainder: 90000 gives 1
				// day, 7200 gives 2 hours, 5400 gives 1 hour, 300 gives 5 minutes.
				if(expUpSecond >= 24 * 60 * 60) {
					expUpCounts = ((expUpSecond / 24 / 60 / 60)) + "天";
				} else if(expUpSecond >= 60 * 60) {
					expUpCounts = ((expUpSecond / 60 / 60)) + "小時";
				} else {
					expUpCounts = ((expUpSecond / 60)) + "分鐘";
				}

				string statueMsg = "戰鬥中獲得的角色經驗値増加！\n";
				statueMsg += "效果從使用後" + NGUIFontColorTag.red + expUpCounts + NGUIFontColorTag.end + "。";
				//使用する
				if(item.IsUseable()) {
					// Two line breaks go after the effect text because UseRecoverItem appends the
					// confirmation lines directly.
					statueMsg += "\n\n";
					UseRecoverItem(item, statueMsg);
				} else {
					SetItemInfo(item, statueMsg);
				}
				break;
			default:
				// Ids from SP_TICKET_01 upward are gacha tickets, and their offset from it
				// selects the place name. Ids below it that match no case show no dialog.
				if(itemCode >= ItemCode.SP_TICKET_01) {
					//ガチャチケット各所
					string gachaName = string.Empty;
					// The offset from SP_TICKET_01 is the place index, so SP_TICKET_01 itself maps
					// to index 0.
					int gachaIndex = (int)itemCode - (int)ItemCode.SP_TICKET_01;
					// For the Gachamoe2 and Gachamoe3 offsets, the place name is read from the
					// next index up.
					if(gachaIndex == (int)AreaCodeGacha.Gachamoe2 || gachaIndex == (int)AreaCodeGacha.Gachamoe3) {
						gachaName = DataManager.map.getCharaPlaceName(gachaIndex + 1);
					} else {
						gachaName = DataManager.map.getCharaPlaceName(gachaIndex);
					}
					string gachaMsg = gachaName + "的轉蛋時\n";
					gachaMsg += "可以抽SR以上的聖靈喔！";
					SetItemInfo(item, gachaMsg);
				}
				break;
			}
		}
	}

	/// <summary>
	/// ダイアログ表示
	/// </summary>
	/// <param name="item"></param>
	/// <param name="msg"></param>
	private void SetItemInfo(ItemListItem item, string msg) {
		// Shows msg with only an OK button. Closing it plays the touch sound, drops the shared
		// dialog and re-enables the tapped row's button.
		CreateCommonDialog();
		_commonDialog.SetCommonDialog(
			(bool ret) => {
				// Unity's == reports a destroyed component as null, so the callback returns early
				// if the panel was destroyed while the dialog was open. Every callback below uses
				// the same check.
				DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
				if(this == null) { return; }
				SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
				_commonDialog.Dismiss(true);
				_commonDialog = null;
				item.EnableButton(true);
			},PanelCommonDialog.TitleType.None,
			string.Empty,
			msg,
			true,false
		);
		_commonDialog.SetOKButtonTxt("OK");
	}

	/// <summary>
	/// ストーン用ダイアログ
	/// </summary>
	/// <param name="item"></param>
	private void SetStoneInfo(ItemListItem item) {
		// Stone info dialog with OK and a list button.
		string msg = "寄宿精魂力量的神秘石頭。\n\n";
		msg += "在回復AP，或抽轉蛋時\n";
		msg += "可以使用喔！";

		CreateCommonDialog();
		_commonDialog.SetCommonDialog(
			//OKボタンを押した時の処理
			(bool ret) => {
				DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
				if(this == null) { return; }
				SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
				_commonDialog.Dismiss(true);
				_commonDialog = null;
				item.EnableButton(true);
				
				// ret is false when the second button ("清單") is pressed; that closes this dialog
				// and opens the stone list web page.
				if(!ret) {
					CreateWebDialog();
					// The web dialog is a root object, not a child of this panel; its close
					// callback dismisses it and clears the field.
					_webDialog.SetWebViewDialog(
						(bool sel) => {
							DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
							if(this == null) { return; }
							// Guard against the close callback running after the web dialog has
							// already been dismissed and cleared.
							if(_webDialog == null) { return; }
							_webDialog.Dismiss(true);
							_webDialog = null;
						},
						"精靈石清單",
						DataManager.accessor.getWebURL("web/support/stone_info"),
						null
					);
				}
			},
			PanelCommonDialog.TitleType.None,
			string.Empty,
			msg,
			true,
			true
		);
		_commonDialog.SetOKButtonTxt("OK");
		_commonDialog.SetCancelButtonTxt("清單");
	}

	/// <summary>
	/// 回復系アイテムを使用するかどうか聞くダイアログ
	/// </summary>
	/// <param name="item"></param>
	/// <param name="effectInfo"></param>
	private void UseRecoverItem(ItemListItem item, string effectInfo) {
		//表示メッセージ作成
		int itemId = item.GetItemId();
		// Builds a confirm text from effectInfo, the item name in green and the current status,
		// then asks to use or not.
		string msg = effectInfo;
		// Records whether fever was active when the dialog was built, so it can be compared again
		// when OK is pressed.
		bool fever = false;

		// Only STAMINA_02 adds a FEVER or GREAT FEVER line.
		if(itemId == (int)ItemCode.STAMINA_02) {
			//超スタミナ特別メッセージ
			if(DataManager.cover.feverMode == FeverType.GreatFever) {
				msg += NGUIFontColorTag.red + "GREAT FEVER TIME 中！" + NGUIFontColorTag.end + "\n";
				fever = true;
			} else if(DataManager.cover.feverMode == FeverType.Fever) {
				msg += NGUIFontColorTag.red + "FEVER TIME 中！" + NGUIFontColorTag.end + "\n";
				fever = true;
			}
		}
		// Appends the item's display name in green, followed by the question mark line.
		msg += NGUIFontColorTag.green + DataManager.item.GetName(itemId) + NGUIFontColorTag.end + "嗎？\n";
		//現在ステータス
		if(itemId == (int)ItemCode.STAMINA_01 || itemId == (int)ItemCode.STAMINA_02 || itemId == (int)ItemCode.CUT_STAMINA) {
			int staNow = DataManager.user.player.staminaNow;
			int staMax = DataManager.user.player.staminaMax;
			msg += "（現在的AP " + staNow + "/" + staMax + "）\n";

		} else if(itemId == (int)ItemCode.GUTS_01 || itemId == (int)ItemCode.GUTS_02) {
			int pNow = DataManager.user.player.powerNow;
			int pMax = DataManager.user.player.powerMax;
			msg += "（現在的魂力 " + pNow + "/" + pMax + "）";

		} else if(itemId == (int)ItemCode.PIPE_01 || itemId == (int)ItemCode.PIPE_02) {
			int bravery = DataManager.conquest.braveNow;
			int cmdMax = 6;
			if(DataManager.conquest.getCurrentCoquestEventData() != null) {
				cmdMax = DataManager.conquest.getCurrentCoquestEventData().cmdMax;
			}
			msg += "（現在的勇氣值 " + bravery + "/" + cmdMax + "）";
		}

		CreateCommonDialog();
		// The confirmation dialog stays open while a request runs; the request callbacks close it.
		_commonDialog.SetCommonDialog(
			//OKボタンを押した時の処理
			(bool sel) => {
				DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
				if(this == null) { return; }
				// sel is true for the use button. The id picks which request to send; other ids do
				// nothing here.
				if(sel) {
					SoundManager.GetSePlayer().PlaySE("SE_FIX");
					//回復アイテムを使用する
					if(itemId == (int)ItemCode.STAMINA_01 || itemId == (int)ItemCode.CUT_STAMINA) {
						//スタミナ
						RecoverAP(itemId);
					} else if(itemId == (int)ItemCode.GUTS_01 || itemId == (int)ItemCode.GUTS_02) {
						//魂
						RecoverSoul(itemId);
					} else if(itemId == (int)ItemCode.STAMINA_02 || itemId == (int)ItemCode.STATUE_01) {
						//超スタミナ
						bool isUsable = item.IsUseable();
						// STATUE_01 runs only if it is still usable. STAMINA_02 runs only if the
						// fever state matches the one seen when the dialog opened. Example: fever
						// at open and fever now gives feverParam 1; no fever at either time gives
						// 0; fever that ended in between shows an error instead.
						bool isNowFever = false;
						int feverParam = 0;
						if(itemId == (int)ItemCode.STAMINA_02) {
							isNowFever = (DataManager.cover != null
								&& DataManager.cover.feverMode != FeverType.None);
							if(fever && isNowFever) {
								feverParam = 1;
							}
						}
						//使用できない場合（FEVER発生が切れて使用時に超スタを選択していた場合）、再選択させる
						if((itemId == (int)ItemCode.STATUE_01 && isUsable) || (itemId == (int)ItemCode.STAMINA_02 && fever == isNowFever)) {
							UseItem(itemId, feverParam);
						} else {
							// The dialog is closed before the error window, and the row button is
							// re-enabled only after that window's OK.
							_commonDialog.Dismiss(true);
							_commonDialog = null;
							msg = "無法使用道具。\n請再次選擇。";
							if(itemId == (int)ItemCode.STAMINA_02 && !isNowFever) {
								msg = "FEVER TIMEが終了したため、\n超スタミナの実は使用しませんでした。";
							}

							SequenceManager.SetErrorWindow((bool isOK) => {
								DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
								if(this == null) { return; }

								//再表示
								item.EnableButton(true);
							}, msg, "OK", null);
						}

					} else if(itemId == (int)ItemCode.PIPE_01) {
						UseConquestItem(itemId);
					} else if(itemId == (int)ItemCode.PIPE_02) {
						EntryBraveryTime();
					}
				} else {
					// Cancel closes the dialog without a request and gives the row its button
					// back.
					SoundManager.GetSePlayer().PlaySE("SE_CANCEL");
					_commonDialog.Dismiss(true);
					_commonDialog = null;

					item.EnableButton(true);
				}
			},
			PanelCommonDialog.TitleType.None,
			string.Empty,
			msg,
			true,
			true
		);
		_commonDialog.SetOKButtonTxt("使用");
		_commonDialog.SetCancelButtonTxt("不要");
	}

	private void CreateCommonDialog() {
		// Creates the dialog only if none is held, as a child of this panel's parent, at local z
		// -10.
		if(_commonDialog == null) {
			GameObject dialogObj = NGUITools.AddChild(base.transform.parent.gameObject, Resources.Load<GameObject>("2D/Prefab/Common/Panel_Common"));
			dialogObj.name = "Panel_Common";
			Vector3 tmp = dialogObj.transform.localPosition;
			tmp.z = -10f;
			dialogObj.transform.localPosition = tmp;
			_commonDialog = dialogObj.GetComponent<PanelCommonDialog>();
		}
	}

	private void CreateWebDialog() {
		// Creates the web dialog only if none is held.
		if(_webDialog == null) {
			GameObject webObj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("2D/Prefab/Common/Panel_Web"));
			webObj.name = "Panel_Web";
			_webDialog = webObj.GetComponent<PanelWebDialog>();
		}
	}

	private void RecoverAP(int useItemID) {
		// The progress icon stays up until the recoverAP callback hides it.
		SequenceManager.ShowProgressIcon(true);
		DataManager.accessor.recoverAP(
			(DP_RESULT res) => {
				SequenceManager.ShowProgressIcon(false);
				DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
				if(this == null) { return; }
				// Closes the confirmation dialog left open by UseRecoverItem, on success and on
				// failure alike.
				_commonDialog.Dismiss(true);
				_commonDialog = null;
				// Success rebuilds the list; on failure, the error window's OK rebuilds it from
				// DataManager so the counts are current again.
				if(res == DP_RESULT.OK) {
					//成功したら、アイテム一覧修正
					InitItemList();
				} else {
					string errMsg = "由於無法使用道具，故\nAP無法回復。\n\n請再次選擇。";
					// Both the full-stamina code and the too-many-recover-items code show the "AP
					// already MAX" text.
					if(res == DP_RESULT.ERR_USER_FULL_STAMINA || res == DP_RESULT.ERR_TOO_MANY_RECOVER_ITEM) {	//スタミナがMAXだった場合メッセージ修正
						errMsg = "AP已經MAX，故\n無法使用道具。";
					}
					SequenceManager.SetErrorWindow(
						(bool isOK) => {
							DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
							if(this == null) { return; }
							//エラー後DataManagerから取得し直し。
							InitItemList();
						},  errMsg, "OK", null);
				}
			},
			ITEMUSE_TYPE.USE_ITEM,
			useItemID,
			(int)AmountItemCode.RECOVER_HALF_AMOUNT
		);
	}

	private void RecoverSoul(int itemId) {
		// Soul power recovery; the flow matches RecoverAP.
		SequenceManager.ShowProgressIcon(true);
		DataManager.accessor.recoverBP(
			(DP_RESULT res) => {
				SequenceManager.ShowProgressIcon(false);
				DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
				if(this == null) { return; }
				_commonDialog.Dismiss(true);
				_commonDialog = null;
				if(res == DP_RESULT.OK) {
					//成功したら、アイテム一覧修正
					InitItemList();
				} else {
					string errMsg = "由於無法使用道具，故\nAP無法回復。\n\n請再次選擇。";
					// A full-power result gets its own text; any other error keeps the default
					// message.
					if(res == DP_RESULT.ERR_USER_FULL_POWER) {	//魂力がMAXだった場合メッセージ修正
						errMsg = "魂力已經MAX，故\n無法使用道具。";
					}
					SequenceManager.SetErrorWindow(
						(bool isOK) => {
							DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
							if(this == null) { return; }
							//エラー後DataManagerから取得し直し。
							InitItemList();
						},  errMsg, "OK", null);
				}
			}, 
			ITEMUSE_TYPE.USE_ITEM,
			itemId
			);
	}
	private void UseItem(int itemCode, int feverParam) {
		// Sends the use request with feverParam from UseRecoverItem; the callback closes the
		// confirmation dialog.
		DataManager.accessor.useItem(
		(DP_RESULT res) => {
			SequenceManager.ShowProgressIcon(false);
			DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
			if(this == null) { return; }
			_commonDialog.Dismiss(true);
			_commonDialog = null;

			if(res == DP_RESULT.OK) {
				//超スタミナ実を使用した際はFEVERTIME判定
				if(itemCode == (int)ItemCode.STAMINA_02 && DataManager.cover != null) {
					// After STAMINA_02, a pending fever effect plays and the rebuild waits for
					// EndFeverEffect. Otherwise, with a fever object, a dialog says either that
					// fever time was extended or that AP was recovered without fever, and its OK
					// rebuilds the list.
					if(DataManager.cover.hasFeverEffect()) {
						ShowCoverFeverEffect();
					} else if(DataManager.cover.fever != null) {
						string msg = string.Empty;
						if(DataManager.cover.isPlayable) {
							msg = "FEVER TIME 延長了";
						} else {
							msg = "AP 回復了\n";
							msg += NGUIFontColorTag.red + "由於活動時間已經結束了" + NGUIFontColorTag.end + "\n";
							msg += NGUIFontColorTag.red + "沒有發生FEVER TIME" + NGUIFontColorTag.end + "\n";
						}

						CreateCommonDialog();
						_commonDialog.SetCommonDialog(
							//OKボタンを押した時の処理
							(bool result) => {
								DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
								if(this == null) { return; }
								SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
								_commonDialog.Dismiss(true);
								_commonDialog = null;
								InitItemList();
								return;
							},
							PanelCommonDialog.TitleType.None,
							string.Empty,
							msg,
							true,
							false
						);
						_commonDialog.SetOKButtonTxt("OK");
					}
				} else {
					//成功したら、アイテム一覧修正
					InitItemList();
				}
			} else {
				string errMsg = "發生錯誤。\n請再次選擇。";
				// The server result for a fever that has already ended gets its own text; all
				// other failures show a generic retry message.
				if(res == DP_RESULT.ERR_ITEM_FEVER_FINISHED) {
					errMsg = "FEVER TIME已經結束，故\n沒有使用超體力果實。";
				}
				SequenceManager.SetErrorWindow(
					(bool isOK) => {
						DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
						if(this == null) { return; }
						//エラー後DataManagerから取得し直し。
						InitItemList();
					},  errMsg, "OK", null);
			}
		},
		itemCode,
		feverParam);
	}

	/// <summary>
	/// 討伐系アイテムを使用する
	/// </summary>
	private void UseConquestItem(int itemId) {
		// Bravery recovery for PIPE_01, sent through recoverCP.
		SequenceManager.ShowProgressIcon(true);
		DataManager.accessor.recoverCP(
			(DP_RESULT res) => {
				SequenceManager.ShowProgressIcon(false);
				DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
				if(this == null) { return; }
				_commonDialog.Dismiss(true);
				_commonDialog = null;
				// A full-bravery result gets a specific message; every other failure gets a
				// generic one, and both rebuild after OK.
				if(res == DP_RESULT.OK) {
					//成功したら、アイテム一覧修正
					InitItemList();
				} else if(res == DP_RESULT.ERR_SUBJUGATION_FULL_CP) {
					//勇気MAXエラー
					SequenceManager.SetErrorWindow(
						(bool isOK) => {
							DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
							if(this == null) { return; }
							//エラー後DataManagerから取得し直し。
							InitItemList();
						},  
						"因為勇氣值已經全部回復、\n所以道具無法進行使用。", "OK", null);
				} else {
					SequenceManager.SetErrorWindow(
						(bool isOK) => {
							DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
							if(this == null) { return; }

							//エラー後DataManagerから取得し直し。
							InitItemList();
						}, 
						"因為無法使用道具、\n勇氣值無法進行回復。\n請重新進行選擇", "OK", null);
				}
			}, 
			ITEMUSE_TYPE.USE_ITEM,
			itemId,
			(int)AmountItemCode.RECOVER_HALF_AMOUNT
			);
	}

	/// <summary>
	/// ブレイブタイム開始
	/// </summary>
	private void EntryBraveryTime() {
		// Starts bravery time for PIPE_02 and, on success, shows the remaining time.
		SequenceManager.ShowProgressIcon(true);
		DataManager.accessor.entryBraveryTime(
			(DP_RESULT res) => {
				SequenceManager.ShowProgressIcon(false);
				DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
				if(this == null) { return; }
				_commonDialog.Dismiss(true);
				_commonDialog = null;
				if(res == DP_RESULT.OK) {
					int bTime = DataManager.conquest.braveryTime;

					// braveryTime is split by 60, and the format pads the first part to width 2
					// and the second to two digits, so 135 gives " 2：15".
					int hour = bTime / 60;
					int minutes = bTime % 60;
					string bText = string.Format("{0,2}：{1:D2}", hour, minutes);

					SoundManager.GetSePlayer().PlaySE("SE_EVENT_OPEN");
					string msg = "BRAVELY TIME已經發動！\n在這個期間不斷進行討伐戰吧！\n\n";
					msg += "剩餘BRAVELY TIME　" + bText;

					CreateCommonDialog();
					_commonDialog.SetCommonDialog(
						//OKボタンを押した時の処理
						(bool result) => {
							DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
							if(this == null) { return; }
							//終了音
							SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
							_commonDialog.Dismiss(true);
							_commonDialog = null;
							//一覧更新
							if (result) {
								// The list is rebuilt only when the dialog returns true.
								InitItemList();
							}
							return;
						},PanelCommonDialog.TitleType.CommonBase,
						"BRAVELY TIME開始！",
						msg,
						true,false
					);
					_commonDialog.SetOKButtonTxt("OK");

				} else if(res == DP_RESULT.ERR_SUBJUGATION_BORDER_QUEST_NOT_FINISHED) {
					// An unmet entry condition only shows a notice, and the list is not rebuilt.
					CreateCommonDialog();
					_commonDialog.SetCommonDialog(
						//OKボタンを押した時の処理
						(bool ok) => {
							DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
							if(this == null) { return; }
							SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
							_commonDialog.Dismiss(true);
							_commonDialog = null;

						},PanelCommonDialog.TitleType.None,
						string.Empty,
						"討伐戰活動的參加條件尚未達成。\n請通過指定的任務\n達成討伐戰的參加條件。",
						true,false
					);
					_commonDialog.SetOKButtonTxt("OK");
				} else {
					SequenceManager.SetErrorWindow(
						(bool isOK) => {
							DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
							if(this == null) { return; }
							//エラー後DataManagerから取得し直し。
							InitItemList();
						},  "發生錯誤。\n請再次選擇。", "OK", null);
				}
			}
		);
	}

	/// <summary>
	/// 超スタミナ実の効果発生エフェクト
	/// </summary>
	private void ShowCoverFeverEffect() {
		// Fades the background music out while the effect plays; EndFeverEffect fades it back in.
		SoundManager.GetBgmPlayer().FadeOut(0.2f, 0.3f);
		SoundManager.GetSePlayer().PlaySE("SE_EVENT_OPEN");
		// The effect object is created once under _nullEffect and held in _feverEffect.
		if(_feverEffect == null) {
			GameObject feverObj = NGUITools.AddChild(_nullEffect, Resources.Load<GameObject>("2D/Prefab/NetEvent/Touha/Ver3/Panel_Travel_Fever"));
			_feverEffect = feverObj.GetComponent<PanelFeverEffect>();
		}
		// Initialize gets this game object and the name of the method to call when the effect
		// ends.
		_feverEffect.Initialize(DataManager.cover.fever.type, DataManager.cover.feverText, this.gameObject, "EndFeverEffect");
	}

	/// <summary>
	/// フィーバーエフェクト終了処理
	/// </summary>
	private void EndFeverEffect() {
		// Rebuilds the list, clears the pending fever effect in cover, and clears _feverEffect so
		// IsShowFeverTime turns false.
		InitItemList();
		DataManager.cover.clearFeverModeEffect();
		SoundManager.GetBgmPlayer().FadeIn(0.2f);
		_feverEffect = null;
	}
	/// <summary>
	/// フィーバーエフェクトが起動しているか
	/// </summary>
	/// <returns><c>true</c>, エフェクトが起動している <c>false</c> 起動していない</returns>
	public bool IsShowFeverTime() {
		// True from the start of ShowCoverFeverEffect until EndFeverEffect clears the field.
		if( _feverEffect != null) {
			return true;
		} else {
			return false;
		}
	}
}
