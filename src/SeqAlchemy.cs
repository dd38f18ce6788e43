/*
 * Runs the alchemy screen as a per-frame state machine. Start requests the background texture and
 * Initialize builds the shared edge panel and an optional event character message; Update then
 * polls the Load state until the texture and top panel are ready. From there it takes one of four
 * paths (disabled, locked, first-visit explanation, or straight on), may show an event character
 * message once per comment number, and settles in AlchemyTop, where callbacks move it to
 * SelectWeapon, CharaInfo, End or ReEntry. ChangeState decides which panels are active. The single
 * _dialog field blocks the back button while it is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>鍊金画面シーケンス</summary>
public class SeqAlchemy : MonoBehaviour
{
	/// <summary>カメラ </summary>
	[SerializeField] private Camera _camera = null;

	/// <summary>カードリソースマネージャー</summary>
	[SerializeField]
	private CardResourceManager _resourceManager;

	/// <summary>鍊金画面上元 </summary>
	[SerializeField] private PanelAlchemyTop _panelAlchemyTop = null;

	/// <summary>鍊金武器一覧 </summary>
	[SerializeField] private AlchemySelectWeapon _panelSelectWeapon = null;

	/// <summary>キャラクター情報パネルのNULL位置オブジェクト</summary>
	[SerializeField]
	private GameObject _nullCharaInfo = null;

	/// <summary>エッジパネルのNULL位置オブジェクト</summary>
	[SerializeField]
	private GameObject _nullCommonEdge = null;

	/// <summary>エッジパネルのNULL位置オブジェクト</summary>
	public GameObject _nullEventCharacter = null;

	/// <summary>エッジパネルのNULL位置オブジェクト</summary>
	[SerializeField]
	private GameObject _nullCommonDialog = null;

	/// <summary>三次元表示系の親 </summary>
	[SerializeField] private GameObject _root3D = null;

	/// <summary>共通エッジパネル </summary>
	private PanelCommonEdge _commonEdge = null;

	/// <summary>共通メニューパネル </summary>
	private PanelCommonMenu _commonMenu = null;

	/// <summary>現在の状態 </summary>
	private State _state = State.None;

	/// <summary>1つ前のシーン </summary>
	private State _lastState = State.None;

	/// <summary>パーティ管理クラス</summary>
	private PartyManager _partyManager = null;

	/// <summary>キャラ情報パネル</summary>
	private GameObject _panelCharaInfo = null;

	/// <summary>キャラ情報 </summary>
	private CharaInfo _charaInfo = null;

	/// <summary>ダイアログ </summary>
	private PanelCommonDialog _dialog = null;

	/// <summary> キャラクターお知らせ </summary>
	private CharacterMessage _characterMessage = null;

	/// <summary> キャラクター登場フラグ </summary>
	private bool _charaEnter;

	/// <summary> キャラクター会話フラグ </summary>
	private bool _charaMessageFlag;

	/// <summary>初回表示フラグのセーブデータキー </summary>
	public static string FirstEnterRegistryName = "AlchemyFirstIn";

	/// <summary>イベント初回表示フラグのセーブデータキー </summary>
	public static string EventFirstEnterRegistryName = "AlchemyEventFirstIn";

	/// <summary> 初回表示を完了しているかプレイヤー登録フラグ（初回は未完了の状態で登録） </summary>
	private const int FirstEnterRegistryNo = 1;

	/// <summary>鍊金界のアセットバンドル名</summary>
	private const string AlchemyBundleName = "Bundle/Town";

	/// <summary>背景テクスチャ名</summary>
	private const string BackgroundTextureName = "TownBG_6001";

	/// <summary>ダイアログの種類 </summary>
	private enum DialogType
	{
		/// <summary>
		/// Only AlchemyAble is used; ConfirmAlchemy's callback switches on it to reach ExecAlchemy.
		/// </summary>
		None = 0,			// なし
		AlchemyAble,		// 鍊金できる
	}

	/// <summary>状態 </summary>
	private enum State
	{
		/// <summary>
		/// Update polls the per-frame states. ChangeState only sets up panels for AlchemyTop,
		/// SelectWeapon and CharaInfo.
		/// </summary>
		None = 0,		// なし
		WaitInit,		// 初期化待ち
		Load,			// 素材ロード
		WaitDialog,		// ダイアログ待ち
		EventDisp,		// イベント碑表示
		WaitEventDispEnd,// イベント表示終了待ち
		AlchemyTopStart,	// 鍊金トップ開始
		AlchemyTop,		// 鍊金トップ
		SelectWeapon,	// 鍊金武器選択

		CharaInfo,		// キャラ情報詳細
		EndWait,		// 鍊金画面終了待ち
		End,			// 終了
		ReEntry,		// 退避して再遷移
	}

	// Use this for initialization
	void Start()
	{
		// Resets per-visit fields, since a ReEntry reloads this sequence and starts from a clean
		// state.
		_partyManager = new PartyManager(false);
		_panelCharaInfo = null;
		_charaInfo = null;
		_characterMessage = null;
		_charaEnter = false;
		_charaMessageFlag = false;

		// The request is issued before Initialize moves to Load, so the Load state can poll
		// GetObject for the texture each frame until it arrives.
		AssetBundleManager.Get().LoadRequest(typeof(Texture2D), AlchemyBundleName, BackgroundTextureName);

		Initialize();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Initialize()
	{
		// BGM再生
		SoundManager.GetBgmPlayer().Play("BGM_MENU");

		// Preselected material IDs are kept only when returning from Reward, which is where
		// ExecAlchemy sends the player after saving them; any other entry clears them.
		if ( SequenceManager.GetLastSequenceName() != "Reward" ) {
			daAlchemy.ClearPreSelectPrefs();
		}

		// The top panel starts active and weapon selection hidden; ChangeState later swaps them.
		_panelAlchemyTop.gameObject.SetActive(true);
		_panelSelectWeapon.gameObject.SetActive(false);

		daAlchemyEvent eventData = DataManager.alchemyEvent;
		// The character message is built only for an event with a character comment. Its
		// Initialize result is stored in _charaMessageFlag, which later gates the EventDisp state.
		if ( eventData != null && eventData.IsEventCharaComment() ) {
			GameObject go = NGUITools.AddChild(_nullEventCharacter, Resources.Load<GameObject>( "2D/Prefab/Alchemy/Ver3/CharacterMessage" ));
			_characterMessage = go.GetComponent<CharacterMessage>();

			string alchemyBundle = eventData.GetAlchemyBundlePath(false);
			string dialogBundle = eventData.GetAlchemyBundlePath( true );
			string contentsName = eventData.GetEventCharaCommentTextureName();

			_charaMessageFlag = _characterMessage.Initialize(alchemyBundle, dialogBundle, contentsName);
		}

		// The edge panel is created only once, but it is reconfigured on every Initialize: only
		// the Close button is shown, and Close drives the back-button exit in AlchemyTop.
		if ( _commonEdge == null ) {
			// エッジパネルのロード
			GameObject go = NGUITools.AddChild(_nullCommonEdge, Resources.Load<GameObject>("2D/Prefab/Common/Ver3/Panel_CommonEdge"));
			_commonEdge = go.GetComponent<PanelCommonEdge>();
		}

		if ( _commonEdge != null ) {
			_commonEdge.Initialize(gameObject);
			_commonEdge.SetEdgeBaseActive(false);
			_commonEdge.SetObjectActive(PanelCommonEdge.ObjectType.Close, true);
			_commonEdge.SetObjectActive(PanelCommonEdge.ObjectType.SwitchState, false);
			_commonEdge.SetObjectActive(PanelCommonEdge.ObjectType.Sort, false);
			_commonEdge.SetObjectActive(PanelCommonEdge.ObjectType.Back, false);
		}


		// Load is a polling state, so Update does the real work on the following frames.
		ChangeState(State.Load);
	}

	/// <summary>
	/// カード群のIn演出コールバック
	/// </summary>
	public void DoneTweenCharaList()
	{
		// Any other state ignores the tween callback, so the transition is finished only once a
		// list is actually on screen.
		if ( _state == State.SelectWeapon ) {
			SequenceManager.FinishTransition();
		} else if ( _state == State.AlchemyTop ) {
			SequenceManager.FinishTransition();
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// Back is handled only while the transition state is Max and no common dialog is open. The
		// nested checks then skip it while the character message, the web view, the recipe dialog,
		// an edge dialog or the sort filter is showing.
		if ( SequenceManager.PollBackButton() && SequenceManager.GetTransitionState() == LoadingTransition.TransitionState.Max && !IsShowingDialog() ) {
			if ( _characterMessage == null || _characterMessage != null && !_characterMessage.IsShow() ) {
				if ( _panelAlchemyTop == null || _panelAlchemyTop != null
					&& !_panelAlchemyTop.IsWebOpen() && !_panelAlchemyTop.IsRecipeDialogOpen() ) {
					if ( _commonEdge == null || !_commonEdge.IsDispDialog() ) {
						if (	!_panelSelectWeapon.IsSortFilterOpen() ) {
							// On weapon selection, Back acts as back when that button is enabled,
							// otherwise as decide when that is enabled. Neither happens while the
							// quantity window is open.
							if ( _state == State.SelectWeapon ) {	// 鍊金選択中
								if ( !_panelSelectWeapon.IsSelectNumWindow() ) {
									if ( _panelSelectWeapon.IsBackButtonEnable() ) {
										SoundManager.GetSePlayer().PlaySE("SE_CANCEL");
										OnTouchBack();
										return;
									} else if ( _panelSelectWeapon.IsDecideButtonEnable() ) {
										_panelSelectWeapon.Execute();
										return;
									}
								}
							} else if ( _state == State.AlchemyTop ) {	// 鍊金トップ
								// On the top screen, Back exits only if the Close button is both
								// active and enabled, which mirrors tapping Close.
								if ( _commonEdge.IsObjectActive(PanelCommonEdge.ObjectType.Close) && _commonEdge.IsObjectEnable(PanelCommonEdge.ObjectType.Close) ) {
									SoundManager.GetSePlayer().PlaySE("SE_FIX");
									EndAlchemy();
									return;
								}
							}
						}
					}
				}
			}
		}

		switch ( _state ) {
			case State.WaitInit:
				// とりあえず１フレーム待ちが初期化の為失敗の可能性は想定しない
				break;
			// The texture and the top panel's bundles must both be ready. Until then this state
			// repeats every frame without side effects.
			case State.Load:
				// 必要アセットのダウンロード
				Texture2D texBackground = AssetBundleManager.Get().GetObject(typeof(Texture2D), BackgroundTextureName) as Texture2D;

				// アセットの準備の完了と、演出遷移画面用の表示準備が終わったら処理完了
				if ( texBackground != null && _panelAlchemyTop != null && _panelAlchemyTop.IsAssetBundleReady()) {
					// Panels are initialized only after the assets exist, because the top panel
					// receives the background texture directly.
					SequenceManager.FinishTransition();

					_panelAlchemyTop.Initialize(gameObject, _commonEdge, _partyManager, _resourceManager, texBackground);
					_panelSelectWeapon.Initialize(gameObject, _commonEdge, _partyManager, _resourceManager);

					AlchemyEventData data = DataManager.alchemyEvent.GetNowAlchemyEventData();

					_panelAlchemyTop.SetEventData( data );
					_panelSelectWeapon.SetEventData( data );

					// Unity's GetInt returns 0 for a missing key. On a first visit, 0 differs from
					// FirstEnterRegistryNo (1), so the explanation dialog runs; its callback then
					// writes 1.
					int registerData = PlayerPrefs.GetInt(FirstEnterRegistryName);

					// The checks are ordered. A server-side disable wins over the unlock check,
					// and both end in EndWait with a dialog whose OK calls EndAlchemy.
					if ( DataManager.gameinfo.weaponcompose != null && DataManager.gameinfo.weaponcompose.IsAlchemyDisabled()) {
						// メンテナンス等でAPIにて無効が入っていた場合
						NotPlayableAlchemy();
						ChangeState(State.EndWait);
					}else if ( !DataManager.alchemy.IsAlchemyOpen() && !DataManager.alchemyEvent.IsAnomalyOpen() ) {
						// 開放条件を満たしていなかった場合
						NotEnterAlchemy();
						ChangeState(State.EndWait);
					}else if ( registerData != FirstEnterRegistryNo ) {	// 未完了として登録されているデータはチュートリアルを行う
						// Both the first-visit branch and the returning branch set _charaEnter, so
						// the character entrance plays either way.
						_charaEnter = true;							// 初回のみキャラクター表示あり

						// 説明表示
						ExplainAlchemy((bool ret) =>
									{
										PlayerPrefs.SetInt(FirstEnterRegistryName, FirstEnterRegistryNo);
										ChangeState(State.EventDisp);
									});
						// WaitDialog does nothing; the explanation callback moves the state on to
						// EventDisp.
						ChangeState(State.WaitDialog);
					} else {
						_charaEnter = true;

						// チュートリアル済みならそのまま進む
						ChangeState(State.EventDisp);
					}
				}
				break;
			case State.WaitDialog:
				// ダイアログ待ち
				break;
			case State.EventDisp:
				// The message is shown only for a special event whose comment number differs from
				// the stored one. For example, stored 3 and current 4 shows it and saves 4, and
				// the next visit with 4 skips straight to AlchemyTopStart.
				bool charaDispFlg = false;
				if ( _charaMessageFlag ) {
					daAlchemyEvent currentEvent = DataManager.alchemyEvent;
					AlchemyEventData data = currentEvent.GetNowAlchemyEventData();
					if ( data != null && data.IsEvent(AlchemyEventData.EventType.SpecialEvent) ) {
						bool hasCharaComment = currentEvent.IsEventCharaComment();
						int registerData = PlayerPrefs.GetInt(EventFirstEnterRegistryName);
						int number = currentEvent.GetEventCharaCommentNo();

						if ( hasCharaComment && registerData != number ) {
							// 非表示へ
							PlayerPrefs.SetInt(EventFirstEnterRegistryName, number);

							if ( _characterMessage != null ) {
								_characterMessage.BringIn(
									( bool ret ) => 
									{
										// Returns early when IsDestroyedWithAssert reports true,
										// so a late callback never touches the message after the
										// screen is gone.
										if ( this.IsDestroyedWithAssert() ) return;
										_characterMessage.Dismiss();
									},
									currentEvent.GetEventCharaCommentContents());
							}

							// The state leaves EventDisp in the same frame, so the message is not
							// brought in twice.
							ChangeState(State.WaitEventDispEnd);

							charaDispFlg = true;
						}
					}
				}

				if ( !charaDispFlg ) {
					ChangeState(State.AlchemyTopStart);
				}

				break;
			case State.WaitEventDispEnd:
				// Waits until the message is hidden, then destroys it and clears the field. This
				// also keeps the back-button check from seeing a stale message.
				if ( _characterMessage == null || !_characterMessage.IsShow() ) {
					if ( _characterMessage != null ) {
						NGUITools.Destroy( _characterMessage.gameObject );
						_characterMessage = null;
					}

					_charaEnter = true;
					ChangeState(State.AlchemyTopStart);
				}
				break;
			// Runs once. It passes charaStay false so that ChangeState skips StayCharacter,
			// leaving StartExec to handle the character entrance.
			case State.AlchemyTopStart:
				if ( _panelAlchemyTop != null ) {
					_panelAlchemyTop.SetUsableActive(true);

					_panelAlchemyTop.StartExec( _charaEnter );

					// リザルトパネルの結果のクリア
					_panelAlchemyTop.ResetAlchemyPanelDisplay(true);
				}

				// After this, AlchemyTop, SelectWeapon and CharaInfo wait for callbacks to call
				// ChangeState.
				ChangeState(State.AlchemyTop, false);
				break;
			case State.AlchemyTop:
				// 向こうから変わるまで待つ
				break;
			case State.SelectWeapon:
				// 向こうから変わるまで待つ
				break;
			case State.CharaInfo:
				// 向こうから変わるまで待つ
				break;
			case State.EndWait:
				// 終了待ち
				break;
			// EndAlchemy only sets End; this frame-driven case performs the actual switch to the
			// Map sequence.
			case State.End:
				// 終了
				SequenceManager.ChangeSequence("Map");
				break;
			// ReEntry reloads this same sequence, so Start and Initialize run again with fresh
			// event data.
			case State.ReEntry:
				// 戻ってくる演出で再度鍊金画面へ
				SequenceManager.ChangeSequence("Alchemy", TransitionType.FadeWait);
				break;
		}
	}

	/// <summary>
	/// 廃棄された時の
	/// </summary>
	private void OnDestroy()
	{
		// Only the card-info view is released here; it is the one object this class tears down
		// explicitly.
		if ( _charaInfo != null ) {
			_charaInfo.Destroy();
			_charaInfo = null;
		}
	}

	/// <summary>
	/// 状態遷移
	/// </summary>
	/// <param name="state"> 遷移先の状態 </param>
	/// <param name="charaStay"> キャラの登場を維持するか </param>
	private void ChangeState(State state, bool charaStay = true)
	{
		// Re-entering the current state is a no-op, so the panel setup below never runs twice in a
		// row and _lastState is not overwritten with the current state.
		if ( _state == state ) {
			return;
		}

		// _lastState lets OnClickExit return to whichever screen opened card info. For example,
		// AlchemyTop to CharaInfo stores AlchemyTop, and exiting restores it.
		_lastState = _state;
		_state = state;

		switch ( state ) {
			case State.WaitInit:
				break;
			case State.Load:
				break;
			case State.AlchemyTop:
				// Entering AlchemyTop always re-runs BringIn and SetCardTexture. Returning from
				// weapon selection or card info therefore refreshes the top panel.
				_panelAlchemyTop.gameObject.SetActive(true);
				_panelSelectWeapon.gameObject.SetActive(false);
				_commonEdge.gameObject.SetActive(true);

				_panelAlchemyTop.BringIn();
				if ( charaStay ) {
					_panelAlchemyTop.StayCharacter();
				}
				_panelAlchemyTop.SetCardTexture();

				break;
			case State.SelectWeapon:
				_panelAlchemyTop.gameObject.SetActive(false);
				_panelSelectWeapon.gameObject.SetActive(true);
				_commonEdge.gameObject.SetActive(true);

				_panelSelectWeapon.BringIn();
				break;
			case State.CharaInfo:
				// Card info hides all three panels, including the edge, so its own UI stands
				// alone.
				_panelAlchemyTop.gameObject.SetActive(false);
				_panelSelectWeapon.gameObject.SetActive(false);
				_commonEdge.gameObject.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// ダイアログの表示中か取得
	/// </summary>
	private bool IsShowingDialog()
	{
		// A dialog counts as showing purely by _dialog being set. Every dialog callback must null
		// it, or the back button stays blocked.
		return _dialog != null;
	}


	/// <summary>
	/// カード情報表示
	/// </summary>
	/// <param name="item"> アルカナアイテム </param>
	private void ShowCardInfo( ArcanaItem item )
	{
		// The info panel is built lazily and reused. If the prefab has no CharaInfo, the method
		// returns without changing state.
		if ( _panelCharaInfo == null || _charaInfo == null ) {
			_panelCharaInfo = NGUITools.AddChild(_nullCharaInfo, Resources.Load<GameObject>("2D/Prefab/Party/Ver3/Panel_CharaInfo"));
			var infos = _panelCharaInfo.GetComponentsInChildren<CharaInfo>(true);

			if ( infos != null && infos.Length > 0 ) {
				_charaInfo = infos[0];
				// The side menu type is read from the current state, so it must be chosen before
				// ChangeState switches to CharaInfo.
				var type = ( _state == State.AlchemyTop ) ? CharaInfo.SideMenuType.ALCHEMY : CharaInfo.SideMenuType.STATUS_CHANGE;
				_charaInfo.Initialize(_camera, gameObject, type, _root3D, null);
			} else {
				_charaInfo = null;
				return;
			}
		}

		ChangeState(State.CharaInfo);
		_charaInfo.Show( item );
	}


	/// <summary>
	/// エクジットボタンコールバック
	/// </summary>
	private void OnClickExit()
	{
		// Destroying the panel and nulling it makes the next ShowCardInfo rebuild it, since that
		// method checks _panelCharaInfo for null.
		NGUITools.Destroy(_panelCharaInfo);
		_panelCharaInfo = null;

		ChangeState(_lastState);
	}

	/// <summary> 
	/// 終了する
	/// </summary>
	private void OnClickMap()
	{
		SoundManager.GetSePlayer().PlaySE("SE_FIX");

		EndAlchemy();
	}

	/// <summary>
	/// 武器選択への遷移
	/// </summary>
	public void ChangeToSelectWeapon()
	{
		// The state changes inside the fade callback, so the panel swap happens while the screen
		// is covered.
		SequenceManager.StartTransition(TransitionType.Fade,
										() =>
										{
											ChangeState(State.SelectWeapon);
										}
		);
	}

	/// <summary>
	/// 鍊金確認ダイアログ
	/// </summary>
	public void ConfirmAlchemy( List<PanelArcanaBox.SelectedArcana> selectedArcanas )
	{
		// Only one common dialog may exist at a time, because all dialogs share _dialog.
		DebugUtils.Assert( _dialog == null, "既に何かのCommonDialogを表示中！" );

		bool isHighRarity = false;
		// The loop stops at the first arcana above rarity 2. For example, rarities [1, 2, 3] set
		// the flag on the third item, which keeps the caution title and adds the red warning line.
		foreach ( var arcana in selectedArcanas ) {
			var rarity = arcana.arcana.rarity;
			if ( rarity > 2 ) {
				isHighRarity = true;
				break;
			}
		}

		// 新規ダイアログ生成し表示
		var prefab = Resources.Load<GameObject>("2D/Prefab/Common/Panel_Common");
		var go = NGUITools.AddChild(_nullCommonDialog, prefab);
		_dialog = go.GetComponent<PanelCommonDialog>();

		var titleType = PanelCommonDialog.TitleType.Prefab;
		var title = PanelCommonDialog.CautionTitlePrefab;
		var message = string.Empty;
		var cancelButton = true;
		var okText = "是";
		// ダイアログの種類
		DialogType dialogType = DialogType.AlchemyAble;

		message += "\n";
		message += "進行武器鍊金。\n";
		// The "#,0" format inserts group separators, so a cost of 12345 shows as 12,345G.
		message += "消費金幣：" + NGUIFontColorTag.red + _panelAlchemyTop.NeedMoney.ToString("#,0") + "G" + NGUIFontColorTag.end + "\n\n";
		if ( isHighRarity ) {
			message += NGUIFontColorTag.red + "含有R以上的素材在裡面！" + NGUIFontColorTag.end + "\n\n";

		} else {
			// Without a high-rarity material, the caution title is dropped entirely.
			titleType = PanelCommonDialog.TitleType.None;
			title = string.Empty;
		}
		message += "確定嗎？";

		_dialog.SetCommonDialog(
			(ret) =>
			{
				// The dialog is dismissed and the field cleared before acting, so ExecAlchemy's
				// error dialogs can reuse _dialog.
				if ( this.IsDestroyedWithAssert() ) return;
				_dialog.Dismiss(true);
				_dialog = null;

				if ( ret ) {
					SoundManager.GetSePlayer().PlaySE("SE_FIX");
					switch ( dialogType ) {
						case DialogType.AlchemyAble:
							ExecAlchemy(selectedArcanas);
							break;
					}
				} else {
					SoundManager.GetSePlayer().PlaySE("SE_CANCEL");
				}
			},
			titleType, title, message, true, cancelButton, false);
		_dialog.SetOKButtonTxt(okText);
		if ( cancelButton ) {
			_dialog.SetCancelButtonTxt("否");
		}
	}

	/// <summary>
	/// 鍊金処理実行
	/// </summary>
	private void ExecAlchemy( List<PanelArcanaBox.SelectedArcana> selectedArcanas )
	{
		// The progress icon stays up until the server callback turns it off first thing.
		SequenceManager.ShowProgressIcon();

		DataManager.accessor.ExecAlchemy((DP_RESULT result) =>
										 {
											 // 進捗表示終了
											 SequenceManager.ShowProgressIcon(false);

											 if ( result == DP_RESULT.OK ) {
												 // 鍊金結果

												 var preSelectedArcanaIds = new List<int>();
												 // 事前計算結果作成
												 // 単純コンポーズ結果数分加える
												 for ( int i = 0; i < selectedArcanas.Count; ++i ) {
													 // Each arcana ID is repeated selectedNum times. For
													 // example, ID 10 with 2 and ID 20 with 3 give [10,
													 // 10, 20, 20, 20].
													 for ( int j = 0; j < selectedArcanas[i].selectedNum; ++j ) {
														 preSelectedArcanaIds.Add( selectedArcanas[i].arcana.ID );
													 }
												 }
												 // These preferences survive the move to Reward;
												 // Initialize keeps them when coming back from
												 // Reward.
												 daAlchemy.SetPreSelectPrefs(preSelectedArcanaIds.ToArray());

												 _partyManager.RemoveComposedCards(PartyManager.ComposeType.Resource);

												 ExitSeqAlchemy("Reward", TransitionType.Fade, true);
											 } else {
												 // During the tutorial any failure throws with the
												 // message ReturnToTitle instead of showing a dialog.
												 if ( SequenceManager.IsTutorial() ) {
													 // チュートリアル中ならタイトルに戻す
													 throw new System.Exception("ReturnToTitle");
												 }

												 if ( result == DP_RESULT.ERR_ALCHEMY_EVENT_FINISHED) {
													 // 活動期間終了
													 var prefab = Resources.Load<GameObject>("2D/Prefab/Common/Panel_Common");
													 // Each event error creates the dialog here and then
													 // hands it to CreateReEntryDialog, which expects
													 // _dialog to be set already.
													 var go = NGUITools.AddChild(_nullCommonDialog, prefab);
													 _dialog = go.GetComponent<PanelCommonDialog>();

													 var message = string.Empty;
													 message += "活動期間已結束。\n";

													 CreateReEntryDialog(message);
												 } else if ( result == DP_RESULT.ERR_ALCHEMY_EVENT_STARTED ||
															 result == DP_RESULT.ERR_ALCHEMY_EVENT_CHANGED ) {
													 // 活動状態の変更が起きている
													 var prefab = Resources.Load<GameObject>("2D/Prefab/Common/Panel_Common");
													 var go = NGUITools.AddChild(_nullCommonDialog, prefab);
													 _dialog = go.GetComponent<PanelCommonDialog>();

													 var message = string.Empty;
													 message += "活動情報已更新。\n";

													 CreateReEntryDialog(message);
												 } else {
													 // その他エラー
													 SequenceManager.SetErrorWindow( ( bool res ) =>
																					 {
																						 // The error window's callback only checks for
																						 // destruction; the screen stays in its current
																						 // state.
																						 if (this.IsDestroyedWithAssert()) return;
																					 }, "因發生錯誤，無法鍊金。\n(Err:" + (int)result + ")");
												 }
											 }
										 }
										, selectedArcanas.ToArray(), _panelAlchemyTop.GetEventId());
	}

	/// <summary>
	/// 鍊金画面再表示ダイアログの作成
	/// </summary>
	/// <param name="message"> ダイアログ内に渡すメッセージ </param>
	private void CreateReEntryDialog(string message)
	{
		// Both outcomes end in ReEntryAlchemy, so the screen always reloads with the updated event
		// data.
		_dialog.SetCommonDialog(
			( ret ) =>
			{
				if (this.IsDestroyedWithAssert()) return;
				_dialog.Dismiss(true);
				_dialog = null;

				if ( ret ) {
					SoundManager.GetSePlayer().PlaySE("SE_FIX");
				} else {
					SoundManager.GetSePlayer().PlaySE("SE_CANCEL");
				}

				ReEntryAlchemy();
			},
			PanelCommonDialog.TitleType.TextOnly, string.Empty, message, false, true, false);
		// The visible button is the cancel button, relabeled OK.
		_dialog.SetCancelButtonTxt("OK");
	}

	/// <summary>
	/// 鍊金不可ダイアログの作成
	/// </summary>
	public void NotPlayableAlchemy()
	{
		string message = string.Empty;
		message += "請靜待活動內容開啟。\n";

		// This runs from the Load state, which then sets EndWait; the OK press ends the screen
		// through EndAlchemy.
		CreateOkDialog(PanelCommonDialog.TitleType.None, string.Empty, message, ( bool ret ) =>
																				 {
																					 if (this.IsDestroyedWithAssert()) return;
																					 SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
																					 _dialog.Dismiss();
																					 _dialog = null;

																					 EndAlchemy();
																				 }
		);
	}

	/// <summary>
	/// 鍊金画面開放条件ダイアログの作成
	/// </summary>
	public void NotEnterAlchemy()
	{
		string message = string.Empty;
		message += "開放『武器鍊金』之條件如下\n";
		message += "只要達成其中一項即可。\n";
		message += "\n";
		message += "・玩家Rank50以上\n";
		message += "・主線故事第2部1章完成\n";

		// Same flow as the disabled dialog: OK plays a sound, clears _dialog and sets End.
		CreateOkDialog(PanelCommonDialog.TitleType.None, string.Empty, message, (bool ret) =>
																				 {
																					 if (this.IsDestroyedWithAssert()) return;
																					 SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
																					 _dialog.Dismiss();
																					 _dialog = null;
																					 EndAlchemy();
																				 }
		);
	}

	/// <summary>
	/// 鍊金の説明を表示
	/// </summary>
	/// <param name="action">  コールバック </param>
	public void ExplainAlchemy(Action<bool> action)
	{
		string message = string.Empty;
		message += "選擇5張武器卡作為進化素材、\n";
		message += "能夠進化成新的武器。\n";
		message += "請選擇素材素材。\n";

		// The callback always passes true to the caller's action, which in Load saves the
		// first-visit flag and moves to EventDisp.
		CreateOkDialog(PanelCommonDialog.TitleType.CommonBase, "來製作武器吧！", message, ( bool ret ) =>
																			   {
																				   if ( this.IsDestroyedWithAssert() ) return;
																				   SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
																				   _dialog.Dismiss(true);
																				   _dialog = null;

																				   action( true );
																			   }
		);
	}

	/// <summary>
	/// okボタンのみのダイアログ表示
	/// </summary>
	/// <param name="message"> メッセージ </param>
	/// <param name="action"> コールバック </param>
	private void CreateOkDialog(PanelCommonDialog.TitleType type, string title, string message, Action<bool> action)
	{
		// Shared builder for single-button dialogs. It only forwards the result, so each caller's
		// action must dismiss and null _dialog itself.
		DebugUtils.Assert( _dialog == null, "既に何かのCommonDialogを表示中！" );

		// 新規ダイアログ生成し表示
		var prefab = Resources.Load<GameObject>("2D/Prefab/Common/Panel_Common");
		var go = NGUITools.AddChild(_nullCommonDialog, prefab);
		_dialog = go.GetComponent<PanelCommonDialog>();

		_dialog.SetCommonDialog(
			( ret ) =>
			{
				if ( action != null ) action( ret );
			},
			type, title, message, true, false, false);
		_dialog.SetOKButtonTxt("OK");
	}

	/// <summary>
	/// 武器選択シーンから戻った
	/// </summary>
	private void BackFromSelectWeapon()
	{
		// Unlike DecideFromSelectWeapon, going back keeps the preselected material preferences.
		SequenceManager.StartTransition(TransitionType.Fade,
										() =>
										{
											ChangeState(State.AlchemyTop);
										}
		);
	}

	/// <summary>
	/// 武器選択シーンで鍊金武器を決定した
	/// </summary>
	private void DecideFromSelectWeapon()
	{
		// Deciding clears the preselected IDs before the fade back to the top screen.
		daAlchemy.ClearPreSelectPrefs();

		SequenceManager.StartTransition(TransitionType.Fade,
										() =>
										{
											ChangeState(State.AlchemyTop);
										}
		);
	}

	/// <summary>
	/// 鍊金画面から抜ける
	/// </summary>
	public void EndAlchemy()
	{
		// This only sets the state; the Update End case performs the sequence change.
		ChangeState(State.End);
	}

	/// <summary>
	/// 鍊金画面からの戻り
	/// </summary>
	public void ReEntryAlchemy()
	{
		ChangeState(State.ReEntry);
	}

	// 指定したシーンに遷移する
	public void ExitSeqAlchemy(string nextSeqName, TransitionType transType, bool stopBgm)
	{
		// BGM停止
		if ( stopBgm ) {
			// The fade-out is started without waiting, so the sequence change follows at once.
			SoundManager.GetBgmPlayer().FadeOut(0.5f);
		}

		// 鍊金して戻ってきた演出フラグを立てる
		SeqReward.IsAlchemy = true;
		SequenceManager.ChangeSequence(nextSeqName, transType);
	}

	#region Event
	/// <summary>
	/// 閉じるボタン・コールバック
	/// </summary>
	private void OnTouchClose()
	{
		EndAlchemy();
	}

	/// <summary>
	/// 戻るボタン・コールバック
	/// </summary>
	private void OnTouchBack()
	{
		// Back on the top screen is handled in Update through Close, so this callback only acts
		// during weapon selection.
		if ( _state == State.SelectWeapon ) {
			_panelSelectWeapon.TapBack();
			BackFromSelectWeapon();
		}
	}

	/// <summary>
	/// ソートボタン・コールバック
	/// </summary>
	private void OnTouchSort()
	{
		// Sort is forwarded only during weapon selection, since Initialize hides the button
		// elsewhere.
		if ( _state == State.SelectWeapon ) {
			_panelSelectWeapon.TapSort();
		}
	}

	/// <summary>
	/// 状態切替ボタン・コールバック
	/// </summary>
	private void OnTouchSwitchState()
	{
		// Same state guard as sort; the panel handles the switch itself.
		if ( _state == State.SelectWeapon ) {
			_panelSelectWeapon.TapSwitchState();
		}
	}
	#endregion
}
