/*
 * Drives the sortie result screen. Initialize builds the panel from a prefab and binds its parts,
 * and ResourcesPreLoad streams in the evaluation texture and the background. ResultCoroutine then
 * runs a state machine that counts up damage, shows the chain counter, plays the evaluation and
 * opens treasure boxes in turn. A screen tap sets _isTapScreen through a FingerGestures handler;
 * it skips count-ups and speeds up box animations, and each stage clears it before waiting.
 * ForceApplyResultData sets the final display without animation instead. Every stage reads
 * _initParams, which Initialize sets, so Initialize must run first.
 */
using System;
using System.Collections;
using UnityEngine;
using DORBETOR;

/// <summary>
/// 制圧戦結果管理
/// </summary>
public class SortieResultManager : MonoBehaviour, ISortieResultMessageTarget
{
	/// <summary>
	/// Result values the caller supplies to Initialize; the length of items fixes how many treasure
	/// boxes are built, and evaluation chooses the animation tier and success sound.
	/// </summary>
	public class InitParams
	{
		public int totalDamage;
		public int chainCount;
		public int chainBonusDamage;
		public SortieEvaluation evaluation;
		public bool isDamageNewRecord;
		public bool isEvaluationNewRecord;
		public ItemDetail[] items;

		public SortieCharaInfo[] charaInfos;
		public SortieInfo.ThemeSetting themeSetting;
	}

	// ----- ----- ----- ----- ----- ----- ----- -----
	private enum CountUpType
	{
		Exponential = 0,
		EaseInCirc,
		EaseOutCubic,
		Add,
	}
	/// <summary>
	/// For Exponential and Add this returns a per-frame step that LabelCountUpCoroutine adds with
	/// +=; for the easing types it returns an eased absolute value that DamageLabelCountUpCoroutine
	/// computes from normalized time passed as now.
	/// </summary>
	private delegate float CountUpDelegate(float start, float end, float now);
	/// <summary>
	/// Tells LabelCountUpCoroutine when the shown value is close enough to end to stop stepping.
	/// </summary>
	private delegate bool LoopClearDelegate(float start, float end, float now);
	/// <summary>
	/// Maps normalized count-up time to the fraction of total damage shown.
	/// </summary>
	[SerializeField]
	private AnimationCurve m_damageCountCurve = null;
	/// <summary>
	/// Length of the damage count-up in seconds; a tap ends it early.
	/// </summary>
	[SerializeField]
	[Range(0.1f, 10.0f)]
	private float m_damageCountSec = 5.0f;
	/// <summary>
	/// Fraction of m_damageCountSec after which the chain counter appears; with the defaults, 5.0 *
	/// 0.5 shows it at 2.5 s.
	/// </summary>
	[SerializeField]
	[Range(0.0f, 1.0f)]
	private float m_chainCountShowRate = 0.5f;

	/// <summary>
	/// Set by OnFingerTap and cleared by each stage before it waits, so a tap affects only the
	/// stage in progress.
	/// </summary>
	private bool _isTapScreen = false;
	/// <summary>
	/// Raised by StateEndLoop; ResultCoroutine waits on it.
	/// </summary>
	private bool _isFinishResult = false;

	private FSM<SortieResultManager> _fsm = null;
	private UILabel _damageLabel = null;
	private UILabel _chainDamageLabe = null;
	private GameObject _nullTreasures = null;

	private UITexture _texEvaluationBase;
	private UITexture _texEvaluationEffect;
	private UITexture _texEvaluationGorgeous;
	private Animation _evaluationAnimation;

	private GameObject _nullBackground = null;
	private GameObject _nullOkButton = null;
	private GameObject _nullLogButton = null;
	private GameObject _nullChainNewRecord = null;
	private GameObject _nullDamageNewRecord = null;
	private GameObject _nullEvalationNewRecord = null;
	private GameObject _nullChain = null;
	private UISprite _sprChainNumOne = null;
	private UISprite _sprChainNumTen = null;

	private GameObject _nullBattleLog = null;
	private GameObject _nullParticleIn = null;
	private GameObject _nullParticleLoop = null;
	private Animation _shakeAnimation = null;

	private InitParams _initParams = null;

	private ItemTreasureBox[] _treasures = null;
	private SortieBattleLogDialog _logDialog = null;
	private Texture2D _texEvaluation = null;
	private GameObject _objBackgournd = null;
	private System.Action _onClickOk = null;

	// ----- ----- ----- ----- ----- ----- ----- -----

	public void Update()
	{
		// Back only closes an open battle log, and only while the transition state reads Max;
		// otherwise it is ignored here.
		if (SequenceManager.PollBackButton())
		{
			var transitionState = SequenceManager.GetTransitionState();
			if (transitionState == LoadingTransition.TransitionState.Max)
			{
				if (_logDialog != null)
				{
					_logDialog.OnClickClose();
				}
			}
		}
	}

	///
	/// 初期化
	///
	public void Initialize(InitParams initParams)
	{
		_isFinishResult = false;
		_initParams = initParams;

		// Instantiates the result panel under this object; each part below is looked up by its
		// binder name, so the names must match the prefab.
		var prefab = Resources.Load<GameObject>("2D/Prefab/Sortie/Panel_SortieResult");
		var rootObj = NGUITools.AddChild(gameObject, prefab);
		var binder = rootObj.GetComponent<ObjectBinder>();
		_damageLabel = binder.FindObject<UILabel>("DamageLabel");
		_chainDamageLabe = binder.FindObject<UILabel>("ChainDamageLabel");
		_nullTreasures = binder.FindGameObject("NullTreasure");

		_texEvaluationBase = binder.FindObject<UITexture>("EvaluationBase");
		_texEvaluationEffect = binder.FindObject<UITexture>("EvaluationEffect");
		_texEvaluationGorgeous = binder.FindObject<UITexture>("EvaluationGorgeous");
		_evaluationAnimation = binder.FindObject<Animation>("Animation");

		_nullBackground = binder.FindGameObject("Null_Background");
		_nullOkButton = binder.FindGameObject("Null_OkButton");
		_nullLogButton = binder.FindGameObject("Null_LogButton");
		_nullChainNewRecord = binder.FindGameObject("Null_ChainNewRecord");
		_nullDamageNewRecord = binder.FindGameObject("Null_DamageNewRecord");
		_nullEvalationNewRecord = binder.FindGameObject("Null_EvalationNewRecord");
		_nullChain = binder.FindGameObject("Null_Chain");
		_sprChainNumOne = binder.FindObject<UISprite>("ChainNumberOne");
		_sprChainNumTen = binder.FindObject<UISprite>("ChainNumberTen");
		_nullBattleLog = binder.FindGameObject("Null_BattleLog");
		_nullParticleIn = binder.FindGameObject("EvaluationParticleIn");
		_nullParticleLoop = binder.FindGameObject("EvaluationParticleLoop");

		// The relay gets this object as its result receiver, so events it relays reach this class
		// through ISortieResultMessageTarget.
		var relay = binder.FindObject<SortieAnimationEventRelay>("AnimationEventRelay");
		relay.resultReceiver = this;

		// Shake plays its clip on this root Animation.
		_shakeAnimation = rootObj.GetComponent<Animation>();

		// 表示初期化
		_damageLabel.text = "0";
		// Every result element starts zeroed or hidden; the stages or ForceApplyResultData reveal
		// them later.
		_chainDamageLabe.text = string.Format("(+{0})", 0);
		_sprChainNumOne.spriteName = UtilSortie.GetNumberSpriteName(0);
		_sprChainNumTen.spriteName = UtilSortie.GetNumberSpriteName(0);

		_nullOkButton.SetActive(false);
		_nullLogButton.SetActive(false);
		_nullChainNewRecord.SetActive(false);
		_nullDamageNewRecord.SetActive(false);
		_nullEvalationNewRecord.SetActive(false);
		_nullChain.SetActive(false);

		_texEvaluationBase.cachedGameObject.SetActive(false);
		_texEvaluationEffect.cachedGameObject.SetActive(false);
		_texEvaluationGorgeous.cachedGameObject.SetActive(false);
		_evaluationAnimation.Stop();

		var okButton = _nullOkButton.GetComponent<UIButton>();
		okButton.onClick.Add(new EventDelegate(() =>
		{
			OnClickOk();
		}));

		var logDialogPrefab = Resources.Load("2D/Prefab/Sortie/SortieBattleLogDialog") as GameObject;
		var logButton = _nullLogButton.GetComponent<UIButton>();
		// Only one log dialog exists at a time: a tap while one is open does nothing, and the
		// close handler destroys it and nulls _logDialog so the next tap can reopen it.
		logButton.onClick.Add(new EventDelegate(() => 
		{
			if (_logDialog == null)
			{
				SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
				var logDialogObj = NGUITools.AddChild(_nullBattleLog, logDialogPrefab);
				_logDialog = logDialogObj.GetComponent<SortieBattleLogDialog>();
				_logDialog.Initialize(_initParams.totalDamage, _initParams.chainCount,
									  _initParams.evaluation, _initParams.charaInfos, initParams.themeSetting, 
									  _nullParticleIn, _nullParticleLoop);
				_logDialog.SetCloseButtonHandler(() => 
				{
					Destroy(_logDialog.gameObject);
					_logDialog = null;
				});
			}
		}));
	}

	/// <summary>
	/// Registered with FingerGestures only while ResultCoroutine runs.
	/// </summary>
	private void OnFingerTap(int fingerIndex, Vector2 fingerPos)
	{
		_isTapScreen = true;
	}

	/// 計算終了後に呼び出す
	public void ForceApplyResultData()
	{
		// ダメージ表示
		SetupChainCount(_initParams.chainCount, _initParams.chainBonusDamage);
		// Final damage with thousands separators, e.g. 1234567 shows as 1,234,567.
		_damageLabel.text = _initParams.totalDamage.ToString("#,0");
		if (_initParams.isDamageNewRecord)
		{
			_nullDamageNewRecord.SetActive(true);
		}

		// 評価
		string animName = GetEvaluationAnimName(_initParams.evaluation, true);
		// Plays the loop clip directly, skipping the intro that StateShowEvaluation plays first.
		_evaluationAnimation.Play(animName);
		// Relies on enum order: S and any value declared after it turn on the looping particles.
		if (_initParams.evaluation >= SortieEvaluation.S)
		{
			_nullParticleLoop.SetActive(true);
		}
		if (_initParams.isEvaluationNewRecord)
		{
			_nullEvalationNewRecord.SetActive(true);
		}

		// 報酬
		SetupTreasureBox(_initParams.items);
		// Boxes go straight to their _Loop clip rather than _In or _Open.
		for (var i = 0; i < _treasures.Length; ++i)
		{
			var animationName = string.Format("{0}_Loop", GetTreasureBoxBaseAnimName(_treasures[i].GetTreasureItem().treasure));
			_treasures[i].StartAnimation(0.0f, animationName);
		}
	}

	public IEnumerator ResultCoroutine()
	{
		// Subscribes before the state machine starts, so a tap during the first count-up is
		// caught, and unsubscribes only after StateEndLoop sets _isFinishResult.
		FingerGestures.OnFingerTap += OnFingerTap;

		_fsm = new FSM<SortieResultManager>(this);
		// The states chain through context.Change: StateShowDamage, StateShowEvaluation,
		// StateShowTreasure, then StateEndLoop.
		_fsm.Run(StateShowDamage);

		yield return new WaitUntil(() => { return _isFinishResult; });

		FingerGestures.OnFingerTap -= OnFingerTap;
	}

	private IEnumerator StateShowDamage(FSMContext<SortieResultManager> context)
	{
		int baseDamage = _initParams.totalDamage;

		// Not awaited, so the chain counter appears partway through the damage count-up while this
		// state yields on the count-up itself.
		StartCoroutine(ShowChainCountCoroutine(m_damageCountSec * m_chainCountShowRate));
		yield return StartCoroutine(DamageLabelCountUpAnimationCurveCoroutine(_damageLabel, 0, baseDamage, m_damageCountSec));

		yield return new WaitForSeconds(0.5f);
		context.Change(StateShowEvaluation);
	}

	private IEnumerator ShowChainCountCoroutine(float delay)
	{
		// A zero delay shows the counter at once; otherwise it waits until delay seconds pass or a
		// tap arrives.
		if (0.0f < delay)
		{
			float sec = 0.0f;
			while (!_isTapScreen && (sec < delay))
			{
				sec += Time.deltaTime;
				yield return null;
			}
		}

		SoundManager.GetSePlayer().PlaySE("SE_NEW_RECORD_COUNT");
		SetupChainCount(_initParams.chainCount, _initParams.chainBonusDamage);
	}

	private IEnumerator DamageLabelCountUpAnimationCurveCoroutine(UILabel label, int startValue, int goalValue, float effectTime)
	{
		// Clears stale taps so that only a tap made during this count-up skips it.
		_isTapScreen = false;

		float start = startValue;
		float end = goalValue;

		float displayValue = start;
		float timer = 0.0f;

		SoundManager.GetSePlayer().PlaySE("SE_POINT_COUNT", 1.0f, true);
		while (timer < effectTime)
		{
			if (_isTapScreen) { break; }

			timer += Time.deltaTime;
			// Example: counting 0 to 1,000,000 over 5 s, at 2.5 s with a curve value of 0.5, the
			// label reads 500,000.
			displayValue = start + ((end - start) * m_damageCountCurve.Evaluate(timer / effectTime));
			label.text = Mathf.FloorToInt(displayValue).ToString("#,0");
			yield return null;
		}
		// Whether the loop ran out or a tap broke it, the label ends on the exact goal.
		displayValue = end;
		label.text = Mathf.FloorToInt(displayValue).ToString("#,0");
		SoundManager.GetSePlayer().Stop("SE_POINT_COUNT");
		if (_initParams.isDamageNewRecord)
		{
			_nullDamageNewRecord.SetActive(true);
		}
	}

	private IEnumerator StateShowEvaluation(FSMContext<SortieResultManager> context)
	{
		// BGM ducking runs alongside the evaluation without blocking it.
		StartCoroutine(SubStateDucking());
		yield return null;

		// アニメーション
		switch (_initParams.evaluation)
		{
		// Success sound by tier: up to BBB, A to AAA, and S to SSS; any other value plays nothing.
		case SortieEvaluation.E:
		case SortieEvaluation.D:
		case SortieEvaluation.C:
		case SortieEvaluation.B:
		case SortieEvaluation.BB:
		case SortieEvaluation.BBB:
			SoundManager.GetSePlayer().PlaySE("SE_SUCCESS_01");
			break;
		case SortieEvaluation.A:
		case SortieEvaluation.AA:
		case SortieEvaluation.AAA:
			SoundManager.GetSePlayer().PlaySE("SE_SUCCESS_02");
			break;
		case SortieEvaluation.S:
		case SortieEvaluation.SS:
		case SortieEvaluation.SSS:
			SoundManager.GetSePlayer().PlaySE("SE_SUCCESS_03");
			break;
		default:
			break;
		}
		// The intro clip plays once, and the loop clip is queued to follow it.
		string animName = GetEvaluationAnimName(_initParams.evaluation, false);
		_evaluationAnimation.Play(animName);
		animName = GetEvaluationAnimName(_initParams.evaluation, true);
		_evaluationAnimation.PlayQueued(animName);

		if (_initParams.isEvaluationNewRecord)
		{
			SoundManager.GetSePlayer().PlaySE("SE_NEW_RECORD");
			_nullEvalationNewRecord.SetActive(true);
		}

		yield return new WaitForSeconds(0.5f);
		context.Change(StateShowTreasure);
	}

	private IEnumerator SubStateDucking()
	{
		// Ducks the BGM under the evaluation sound for 0.75 s before fading it back in.
		SoundManager.GetBgmPlayer().SetVolume(0.3f);
		yield return new WaitForSeconds(0.75f / 1.0f);
		SoundManager.GetBgmPlayer().FadeIn(0.5f);
	}

	private IEnumerator StateShowTreasure(FSMContext<SortieResultManager> context)
	{
		// Taps from the previous stage must not speed up the box intros.
		_isTapScreen = false;

		// 宝箱の作成
		SetupTreasureBox(_initParams.items);

		// 一回非表示にすることでインアニメーション導線を作る
		for (int i = 0; i < _treasures.Length; ++i)
		{
			// Hiding every box first lets each reappear with its intro in turn.
			_treasures[i].gameObject.SetActive(false);
		}

		// IN演出
		for (int i = 0; i < _treasures.Length; ++i)
		{
			_treasures[i].gameObject.SetActive(true);
			string inAnimName = string.Format("{0}_In", GetTreasureBoxBaseAnimName(_treasures[i].GetTreasureItem().treasure));
			_treasures[i].StartAnimation(0.0f, inAnimName);
			// Boxes appear 0.4 s apart, or 0.05 s apart once the screen has been tapped.
			yield return new WaitForSeconds(_isTapScreen ? 0.05f : 0.4f);
		}

		// Taps that sped up the intros must not also count as the tap that opens the boxes.
		_isTapScreen = false;
		SequenceManager.ShowTouchPlease(true);

		// 画面タップ待ち
		yield return new WaitUntil(() => { return _isTapScreen; });

		SequenceManager.ShowTouchPlease(false);

		// itemCount equals _treasures.Length, because both come from _initParams.items.
		int itemCount = _initParams.items.Length;
		_isTapScreen = false;

		// 宝箱を開けるアニメーション
		for (int i = 0; i < _treasures.Length; ++i)
		{
			string openAnimName = string.Format("{0}_Open", GetTreasureBoxBaseAnimName(_treasures[i].GetTreasureItem().treasure));
			_treasures[i].StartAnimation(0.0f, openAnimName);
			// Boxes open 0.05 s apart, or 0.01 s apart after a tap.
			yield return new WaitForSeconds(_isTapScreen ? 0.01f : 0.05f);
		}
		yield return null;

		// 最後の宝箱が開いたタイミングでおわる
		yield return new WaitUntil(() =>
									   {
											if (itemCount <= 0)
											{
												return true; // もともと開封するものがなかったらここで終わる
											}
											// Only the last box's animation end is checked;
											// earlier boxes are not waited on.
											return _treasures[itemCount - 1].IsAnimationEnd();
									   });

		context.Change(StateEndLoop);
	}

	private IEnumerator StateEndLoop(FSMContext<SortieResultManager> context)
	{
		// Setting the flag releases ResultCoroutine; the endless yield keeps the state machine in
		// this state.
		_isFinishResult = true;

		while (true) { yield return null; }
	}

	/*
	 * アニメーションするカウントアップ
	 * 
	 */
	private IEnumerator LabelCountUpCoroutine(UILabel label, float startValue, float goalValue, CountUpType type)
	{
		// Steps the label each frame until the clear test holds or a tap arrives, then shows
		// goalValue. Example with Exponential from 0 to 10,000 at a small frame time: the first
		// step is about 2,000, each later step is about a fifth of the remaining gap, and the loop
		// stops within 100 of the goal.
		_isTapScreen = false;

		var getAddValue = GetCountUpDelegate(type);
		var isClear = GetLoopClearDelegate(type);

		float displayValue = startValue;
		while (!isClear(startValue, goalValue, displayValue))
		{
			if (_isTapScreen) { break; }

			displayValue += getAddValue(startValue, goalValue, displayValue);
			label.text = Mathf.FloorToInt(displayValue).ToString();
			yield return null;
		}

		label.text = Mathf.FloorToInt(goalValue).ToString();
	}

	// ダメージの表示。
	// 9000万ダメージとか、そういう大きな数になるので、
	// それでも表現できるように時間での割合を使ったイージングで出す
	private IEnumerator DamageLabelCountUpCoroutine(UILabel label, int startValue, int goalValue, CountUpType type, float effectTime)
	{
		_isTapScreen = false;

		float start = startValue;
		float end = goalValue;

		var countUpFunc = GetCountUpDelegate(type);

		float displayValue = start;
		float timer = 0.0f;

		SoundManager.GetSePlayer().PlaySE("SE_POINT_COUNT", 1.0f, true);
		while (timer < effectTime)
		{
			if (_isTapScreen) { break; }

			timer += Time.deltaTime;
			// Time is normalized and clamped to 0..1 before easing. Example with EaseOutCubic from
			// 0 to 1,000 at t = 0.5: (-0.5)^3 + 1 = 0.875, so the label shows 875; EaseInCirc at
			// the same t shows 133.
			displayValue = countUpFunc(start, end, Mathf.Clamp(timer / effectTime, 0.0f, 1.0f));
			label.text = Mathf.FloorToInt(displayValue).ToString("#,0");
			yield return null;
		}
		displayValue = end;
		label.text = Mathf.FloorToInt(displayValue).ToString("#,0");
		SoundManager.GetSePlayer().Stop("SE_POINT_COUNT");
	}

	private CountUpDelegate GetCountUpDelegate(CountUpType type)
	{
		switch (type)
		{
		case CountUpType.Exponential:
			{
				return (float start, float end, float value) =>
				{
					// A step toward end, not a position; it shrinks as value nears end.
					return (end - value) * Mathf.Pow(0.2f, 1.0f + Time.deltaTime);
				};
			}
		case CountUpType.EaseInCirc:
			{
				return (float start, float end, float value) =>
				{
					end -= start;
					return -end * (Mathf.Sqrt(1.0f - (value * value)) - 1.0f) + start;
				};
			}
		case CountUpType.EaseOutCubic:
			{
				return (float start, float end, float value) =>
				{
					value -= 1;
					end -= start;
					return (end * ((value * value * value) + 1.0f)) + start;
				};
			}
		case CountUpType.Add:
		default:
			{
				return (float start, float end, float value) =>
				{
					// Add steps by exactly 1 per frame.
					return 1;
				};
			}
		}
	}

	private LoopClearDelegate GetLoopClearDelegate(CountUpType type)
	{
		switch (type)
		{
		case CountUpType.Exponential:
			{
				return (float start, float end, float value) =>
				{
					// Exponential counts as done within 100 of end, since its shrinking steps only
					// approach end.
					return (Mathf.Abs(value - end) < 100.0f);
				};
			}
		case CountUpType.EaseInCirc:
		case CountUpType.EaseOutCubic:
			{
				// The easing types return null; DamageLabelCountUpCoroutine, which ends them by
				// elapsed time, uses no clear test.
				return null;
			}
		case CountUpType.Add:
		default:
			{
				return (float start, float end, float value) =>
				{
					// Add stops only on exact equality with end.
					return (value == end);
				};
			}
		}
	}

	
	/// <summary>
	/// Loads the evaluation texture first, then the fixed town background. Initialize must run
	/// before this, since both loads write into parts it binds.
	/// </summary>
	public IEnumerator ResourcesPreLoad(SortieEvaluation evaluation)
	{
		// 評価テクスチャのロード
		yield return StartCoroutine(LoadEvaluationTexture(evaluation));
		
		// 背景のロード
		string bgName = "Panel_TownBG_260";
		yield return StartCoroutine(LoadBGTexture(bgName));
	}

	/// 評価テクスチャ読み込み
	private IEnumerator LoadEvaluationTexture(SortieEvaluation evaluation)
	{
		AssetBundleManager assetBundleMgr = AssetBundleManager.Get();

		string name = UtilSortie.GetEvaluationTextureFileName(evaluation);

		// リクエスト投入。
		assetBundleMgr.LoadRequest(typeof(Texture2D), "Bundle/Sortie", name, AssetBundleManager.ePriority.High, false, false);
		// Cleared so the polling below waits for this evaluation's texture instead of keeping the
		// previous one.
		_texEvaluation = null;

		// 取得できるまで待機。
		while( _texEvaluation == null )
		{
			// メモリからの取得リクエストを投げる。
			_texEvaluation = assetBundleMgr.GetObject(typeof(Texture2D), name) as Texture2D;
			yield return null;
		}

		// 評価テクスチャを貼り込み。
		_texEvaluationBase.mainTexture = _texEvaluation;
		_texEvaluationEffect.mainTexture = _texEvaluation;
		_texEvaluationGorgeous.mainTexture = _texEvaluation;
	}

	/// 背景プレハブ読み込み
	private IEnumerator LoadBGTexture(string bgName)
	{
		AssetBundleManager assetBundleMgr = AssetBundleManager.Get();

		// 読み込み済みなら削除
		if (_objBackgournd != null)
		{
			// A background from an earlier call is removed first, so repeated calls keep a single
			// instance.
			_objBackgournd.SetActive(false);
			NGUITools.Destroy(_objBackgournd.gameObject);
			_objBackgournd = null;
		}
		yield return null;

		// リクエスト投入
		assetBundleMgr.LoadRequest(typeof(GameObject), "Bundle/Town/Prefab", bgName, AssetBundleManager.ePriority.High, false, false);
		GameObject obj = null;

		// 取得できるまで待機。
		while (obj == null)
		{
			// メモリからの取得リクエストを投げる。
			obj = assetBundleMgr.GetObject(typeof(GameObject), bgName) as GameObject;
			yield return null;
		}

		// 背景を表示。
		if(_objBackgournd == null)
		{
			_objBackgournd = NGUITools.AddChild(_nullBackground, obj);
			// Only the BG child at this path gets the fixed tint.
			GameObject go = _objBackgournd.transform.Find("Anchor/Anchor_Center/BG").gameObject;
			if(go != null)
			{
				UITexture uitex = go.GetComponent<UITexture>();
				if(uitex != null)
				{
					uitex.color = new Color32(172, 158, 136, 255);
				}
			}
		}
	}

	/// <summary>
	/// S tiers map to High, A tiers to Middle and everything else to Low; isLoop appends _Loop,
	/// e.g. AA with isLoop gives Result_Evaluation_Middle_Loop.
	/// </summary>
	private string GetEvaluationAnimName(SortieEvaluation evaluation, bool isLoop)
	{
		string animName = string.Empty;
		switch (evaluation)
		{
		case SortieEvaluation.S:
		case SortieEvaluation.SS:
		case SortieEvaluation.SSS:
			animName = "Result_Evaluation_High";
			break;
		case SortieEvaluation.A:
		case SortieEvaluation.AA:
		case SortieEvaluation.AAA:
			animName = "Result_Evaluation_Middle";
			break;
		default:
			animName = "Result_Evaluation_Low";
			break;
		}

		if (isLoop)
		{
			animName += "_Loop";
		}
		return animName;
	}

	/// 宝箱がどのアニメーションを持つかを取得
	private string GetTreasureBoxBaseAnimName(TreasureType kind)
	{
		// スペシャル宝箱は通常のアニメーションをつかう
		if ((kind == TreasureType.None) || (kind == TreasureType.Max))
		{
			kind = TreasureType.Normal;
		}

		// None and Max have already fallen back to Normal; the index is the enum value minus 1,
		// padded to two digits, so an enum value of 3 gives TreasurBox02.
		int boxIndex = (int)kind - 1;
		return string.Format("TreasurBox{0:D2}", boxIndex);
	}

	///
	/// 連勝数段表示
	///
	private void SetupChainCount(int chainCount, int chainBonusDamage)
	{
		// Clamped to two digits: 7 hides the tens sprite and shows 7, and 123 becomes 99 and shows
		// 9 and 9.
		int chainCountLimited = Mathf.Clamp(chainCount, 0, 99);

		int one = chainCountLimited % 10;
		int ten = chainCountLimited / 10;

		// 連勝演出
		if (chainCountLimited < 10)
		{
			_sprChainNumTen.cachedGameObject.SetActive(false);
		}
		else
		{
			_sprChainNumTen.spriteName = UtilSortie.GetNumberSpriteName(ten);
		}
		_sprChainNumOne.spriteName = UtilSortie.GetNumberSpriteName(one);
		_chainDamageLabe.enabled = false;// 連勝によるダメージ加算（ボーナス値）は表示しない
		_nullChain.SetActive(true);
	}

	/// 報酬全体の設定
	private void SetupTreasureBox(ItemDetail[] details)
	{
		int count = details.Length;

		// 左右へのおしりを計算
		float span = 110.0f;
		// Centers the row: with 3 boxes halfWidth is 110, giving x = -110, 0 and 110; with one box
		// it is 0.
		float halfWidth = (count - 1) * 0.5f * span;

		// スケール
		Vector3 scale = Vector3.one * 0.46f;

		var prefab = Resources.Load<GameObject>("2D/Prefab/Common/Panel_TreasureBox");

		// 個数文の宝箱を作る
		_treasures = new ItemTreasureBox[count];
		for (int i = 0; i < count; ++i)
		{
			var treasure = NGUITools.AddChild(_nullTreasures, prefab);
			var trans = treasure.transform;
			trans.localPosition = new Vector3((span * i) - halfWidth, 70.0f, -10);
			trans.localScale = scale;

			var panel = treasure.GetComponent<UIPanel>();
			// Each later box draws one depth above the previous one, so overlaps stay ordered.
			panel.depth += i;

			_treasures[i] = treasure.GetComponent<ItemTreasureBox>();
			_treasures[i].Initialize(details[i], false, false, 0);
		}
	}

	// 揺らし
	public void ProcessOnShake()
	{
		// Plays the shake clip on the root Animation bound in Initialize.
		Shake();
	}
	private void Shake()
	{
		_shakeAnimation.Play("SortieResult_Shake");
	}

	/// 全てのボタン有効化
	public void SetActiveButtons(bool isActive)
	{
		// The null checks let this run before Initialize has bound the buttons.
		if (_nullOkButton != null)
		{
			_nullOkButton.SetActive(isActive);
		}
		if (_nullLogButton != null)
		{
			_nullLogButton.SetActive(isActive);
		}
	}

	public void SetOkButtonHandler(System.Action onClickOk)
	{
		_onClickOk = onClickOk;
	}

	/// 次へボタン
	public void OnClickOk()
	{
		// The confirm sound plays even when no handler is set.
		SoundManager.GetSePlayer().PlaySE("SE_FIX");

		if (_onClickOk != null)
		{
			_onClickOk();
		}
	}
}
