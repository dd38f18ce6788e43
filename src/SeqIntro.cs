/*
 * Drives the opening tutorial as a state machine over SeqState. Start loads the drama text, waits
 * for a full data refresh, and then either downloads tutorial bundles and plays the intro
 * animation, or starts the tutorial directly and waits for the drama data. Update moves the state
 * forward as the intro animation ends, dialog textures become ready, a name is accepted and the
 * start-or-skip dialog is answered. Name entry comes through event commands and UI callbacks that
 * share _inputName, _tmpName and _randomNameIdx. Choosing to skip stores a flag in PlayerPrefs so
 * a relaunch resumes the skip path, shows a digest window, and ends by changing to the Map
 * sequence.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SeqIntro : MonoBehaviour {

	public PanelTutorialDialog _tutorialDialog;

    public Animation _nullIntroEvent;
    public GameObject _nullCommonDialog;

	public GameObject _nullDLIcon;
	public GameObject _nullTxtInput;

	public UIButton _selectRandomName;
	public UIButton _decideName;

	public UIInput _inputName;

	/// <summary>
	/// LoadAssetBundle fills these slots by the same index as _assetBundleName, so this array needs
	/// at least five entries.
	/// </summary>
	public UITexture[] _AssetBundleTexture;

	public GameObject _btnSkipTutorial;
	public GameObject _nullDebugInfo;
	public UILabel _txtCurTutStep;
	public UILabel _txtCurSkipStep;

	/// <summary>
	/// Twenty names that SelectRandom cycles through; Start sets the index to 15.
	/// </summary>
	private readonly string[] _randomNames = {"阿倫","威利斯","艾麗兒","卡利克","基爾","克裡夫","幸","西利露","史坦","塞多爾","戴爾","托利斯","響","佛雷得","三春","尤里","勇","雷夫","利特","雷溫"};

	/// <summary>
	/// Set when the player cancels the start dialog or when a stored skip is resumed; read in the
	/// GamePrologue state.
	/// </summary>
	private bool _skipTutorial = false;
	private PanelTutorialSkipDigest _skipDigest;

	/// <summary>
	/// Set to 1 or 4 when the drama starts, incremented after the intro and after a name is
	/// accepted, and set to twice the server tutorial value when a skip is resumed.
	/// </summary>
	private int _step;

	//////////////////////////////////////////////////////////
	private enum SeqState{
		GameDataInitWait,
		GetTutorialFiles,
		WaitAssetBundle,
		Introduction,
		LoadingDramaData,
		NameEntry,
		Comment,
		DialogInfo,
		GamePrologue,
		Proceed,
		SkippingTutorial,
		SkippingTutorial_Debug,
		Max,
	};

	private SeqState _state;
	private TextAsset _dramaTxt;
	private string _tmpName;
	private int _randomNameIdx;
	/// <summary>
	/// Cleared in every LateUpdate, so SelectRandom advances the name at most once per frame.
	/// </summary>
	private bool _selectRandom = false;
	private PanelCommonDialog _commonDialog;
	/// <summary>
	/// True from StartDataDownload until CheckDownload sees no pending load requests.
	/// </summary>
	private bool _onDownload = false;
	/// <summary>
	/// Order matters: entry i goes into _AssetBundleTexture[i].
	/// </summary>
	private string[] _assetBundleName = {
		"main_tut_WholeMap_01",
		"main_tut_WholeMap_02",
		"main_tut_pic_01",
		"main_tut_pic_02",
		"main_tut_BG_01",
	};

	//////////////////////////////////////////////////////////
	void RequestAssetBundle()
	{
		// Cleared before any request so the WaitAssetBundle state cannot advance until
		// LoadAssetBundle has finished.
		m_assetBundleReady = false;
		AssetBundleManager abm = AssetBundleManager.Get();
		
		for (int i=0; i<_assetBundleName.Length; ++i) {
			string path = "Bundle/Tutorial";
			abm.LoadRequest(typeof(Texture2D), path, _assetBundleName[i], AssetBundleManager.ePriority.High, false, false);
		}
		
		// Requests the voice clips numbered 1 to 9.
		for (int i=1; i<10; ++i) {
			string filename = "VOICE_Tutorial_OP_" + i;
			abm.LoadRequest(typeof(AudioClip), "Bundle/Voice", filename);
		}
		// Started by name so OnDestroy can stop it by the same string.
		StartCoroutine("LoadAssetBundle");
	}
	
	bool m_assetBundleReady = false;
	IEnumerator LoadAssetBundle()
	{
		AssetBundleManager bundleManager = AssetBundleManager.Get();
		Texture2D tex = null;
		for (int i = 0; i < _assetBundleName.Length; i++) {
			tex = null;
			// Polls once per frame until the manager returns the texture; there is no time limit,
			// so WaitAssetBundle waits for as long as this takes.
			while (tex == null) {
				tex = bundleManager.GetObject(typeof(Texture2D),_assetBundleName[i]) as Texture2D;
				yield return null;
			}
			_AssetBundleTexture[i].mainTexture = tex;
			_AssetBundleTexture[i].enabled = true;
			_AssetBundleTexture[i].MarkAsChanged();
		}
		
		// Voice clips are only checked for being loaded; nothing stores them here.
		for (int i=1; i<10; ++i) {
			AudioClip voice = null;
			string filename = "VOICE_Tutorial_OP_" + i;
			while (voice == null) {
				voice = bundleManager.GetObject(typeof(AudioClip), filename) as AudioClip;
				yield return null;
			}
		}
		
		m_assetBundleReady = true;
		yield return null;
	}
	
	void OnDestroy()
	{
		StopCoroutine("LoadAssetBundle");
	}
	
	void Start () {
		_commonDialog = null;
		_skipTutorial = false;

		_step = 0;
		_nullDLIcon.SetActive(false);
		_btnSkipTutorial.SetActive(false);
		_nullDebugInfo.SetActive(false);
		_nullTxtInput.SetActive(false);

		// スキップ過程再開判定
		int pref_skipTutoState = PlayerPrefs.GetInt(TutorialManager._playerPrefSkipTutorial, 0);
		// Any stored value above zero resumes the skip path and returns before the bundle
		// requests, drama loading and data refresh below.
		if (pref_skipTutoState > 0) {
			SequenceManager.FinishTransition();
			RestartSkipTutorial();
			return;
		}

		RequestAssetBundle();

		// Not resuming a skip, so an existing flag is reset to 0.
		if (PlayerPrefs.HasKey(TutorialManager._playerPrefSkipTutorial)) {
			PlayerPrefs.SetInt(TutorialManager._playerPrefSkipTutorial, 0);
		}

		// Starting index into _randomNames; SequenceCommand and the dialogs read this name until
		// SelectRandom moves it.
		_randomNameIdx = 15;
		_selectRandom = false;

		TutorialManager.TutorialStep step = TutorialManager.GetCurrentTutorialStep();
		if (DataManager.config.tutorial_name_skip) {
			_dramaTxt = Resources.Load("Data/Drama/main0-Av02") as TextAsset;
		}
		else {
			_dramaTxt = Resources.Load("Data/Drama/main0-Av01") as TextAsset;
		}

		// LoadDramaData
		if (step == TutorialManager.TutorialStep.IntroEnd) {
			_tutorialDialog.LoadDramaData (_dramaTxt.text, "2");
			_tutorialDialog.HidePanel();

			_nullIntroEvent.gameObject.SetActive(false);
		}
		else {
			_tutorialDialog.LoadDramaData (_dramaTxt.text, "1");
			_tutorialDialog.HidePanel();

			if (step == TutorialManager.TutorialStep.UserNameEntry) {
				_nullIntroEvent.gameObject.SetActive(false);
			}
		}

		// Update has no case for this state, so nothing advances until the refresh callback below
		// changes the state.
		_state = SeqState.GameDataInitWait;
		SequenceManager.ShowProgressIcon(true);
		DataManager.accessor.updateAllData( (DP_RESULT result) => {
			if(this.IsDestroyedWithAssert()){ return; }

			SequenceManager.ShowProgressIcon(false);

			// save user id
			// upadte後の仕様変更により、自分のIDは最新化されなくなったので、読み込み時に毎回書き込む
			int openId = 0;
			// Formatted with group separators, so an open_id of 1234567 is stored as ID:1,234,567
			// under a comma-grouping culture; an id that does not parse is not written.
			if (Int32.TryParse (DataManager.user.player.open_id, out openId) == true) {
				string yourID = "ID:" + openId.ToString ("#,0");
				PlayerPrefs.SetString ("YourID", yourID);
			}


			// Steps up to IntroDrama fetch the tutorial bundle list and go through the download
			// and intro animation; later steps start the tutorial at the stored step and go
			// straight to LoadingDramaData.
			if ( step <= TutorialManager.TutorialStep.IntroDrama) {
				DataManager.accessor.getTutorialBundleFiles( (res, list) => {
					StartDataDownload(list);
					_state = SeqState.WaitAssetBundle;
				});
			}
			else {
				TutorialManager.StartTutorial(step);
				_state = SeqState.LoadingDramaData;
				SequenceManager.FinishTransition();
			}
			
		});
	}

	void StartDataDownload(List<string> files) {
		_onDownload = true;
		
		_nullDLIcon.SetActive(true);
		
		AssetBundleManager abm = AssetBundleManager.Get();
		// Download errors use TutorialForceRetry while this object is active; OnDisable sets
		// QueryRetry again.
		abm.SetDownloadErrorHandle(AssetBundleManager.ErrorHandleMode.TutorialForceRetry);
		
		NativePlugin.AvoidIdleTimer(true);
		
		for (int i=0; i<files.Count; ++i) {
			string item = files[i];
			// Each entry needs a slash and a later dot: "Tutorial/abc.unity3d" gives dir
			// "Tutorial" and name "abc", requested from "Bundle/Tutorial".
			int dirPos = item.LastIndexOf('/');
			int extPos = item.LastIndexOf('.');
			string dir = item.Substring(0, dirPos);
			
			string fileName = item.Substring(dirPos+1, extPos-(dirPos+1));
			abm.DownloadRequest( typeof( UnityEngine.Object ), "Bundle/"+dir, fileName, AssetBundleManager.ePriority.Low, false);
		}
	}
	
	void OnDisable() {
		AssetBundleManager.Get().SetDownloadErrorHandle(AssetBundleManager.ErrorHandleMode.QueryRetry);
		NativePlugin.AvoidIdleTimer(false);
	}
	
	void CheckDownload() {
		// Counts every pending request in the manager, not only the ones queued here.
		if (_onDownload && AssetBundleManager.Get().GetLoadRequestNum() == 0){
			_nullDLIcon.SetActive(false);
			_onDownload = false;
		}
	}

	void Update() {

		if (_onDownload) {
			CheckDownload();
		}

		switch(_state){
		// The debug skip state does nothing in Update.
		case SeqState.SkippingTutorial_Debug:
			break;
		case SeqState.WaitAssetBundle:
			if (m_assetBundleReady) {
				SequenceManager.FinishTransition();
				_state = SeqState.Introduction;
				_nullIntroEvent.Play();
				SoundManager.GetBgmPlayer().Play ("BGM_PROLOGUE");
			}
			break;

		case SeqState.Introduction:
			if(!_nullIntroEvent.isPlaying)
			{
				// Proceed is set before the request so later frames do not send proceedTutorial
				// again while its callback is pending.
				_state = SeqState.Proceed;
				DataManager.accessor.proceedTutorial((res)=>{
					_nullIntroEvent.gameObject.SetActive(false);
					SoundManager.GetBgmPlayer().FadeOut(4.0f);
					TutorialManager.StartTutorial(TutorialManager.TutorialStep.IntroDrama);
					_state = SeqState.LoadingDramaData;
					_step++;

				},0);
			}
			break;

		// Once the dialog textures are ready the drama starts; IntroEnd goes to the start-or-skip
		// comment, and any other step goes to name entry.
		case SeqState.LoadingDramaData:
			if(_tutorialDialog.IsTextureReady()){
				_tutorialDialog.StartEvent(gameObject);
				TutorialManager.TutorialStep step = TutorialManager.GetCurrentTutorialStep();
				if (step == TutorialManager.TutorialStep.IntroEnd) {
					_state = SeqState.Comment;
					_step = 4;
				}
				else {
					_state = SeqState.NameEntry;
					_step = 1;
				}
			}
			break;

		// This state leaves only through SetPlayerName or SetPlayerNameOnly; here it just releases
		// the idle timer once downloads have drained.
		case SeqState.NameEntry:
			if (AssetBundleManager.Get().GetLoadRequestNum() == 0) {
				NativePlugin.AvoidIdleTimer(false);
			}
			
			break;
		case SeqState.Comment:
			if(_tutorialDialog.IsEnd())
			{
                // Changing state first makes this block run once; DialogInfo has no case, so
                // Update idles until the dialog callback sets GamePrologue.
                _state = SeqState.DialogInfo;

				// プッシュは初期値ONでサーバに送る。
				PlayerPrefs.SetInt("PushEnable",1);
				PlayerPrefs.SetInt("PushRaid",1);
				PlayerPrefs.SetInt("PushRecover",1);
				
				DataManager.user.player.SetOptionFlag(OPTION_FLAGS.USE_PUSH_NOTIFY, true);
				DataManager.user.player.SetOptionFlag(OPTION_FLAGS.NOTIFY_RAID_RESCUE, true);
				DataManager.user.player.SetOptionFlag(OPTION_FLAGS.NOTIFY_FULL_RECOVER, true);
				DataManager.user.player.SetOptionFlag(OPTION_FLAGS.NOTIFY_SEARCH_FINISH, true);
				DataManager.user.player.SetOptionFlag(OPTION_FLAGS.NOTIFY_TEACHER, true);
				DataManager.user.player.SetOptionFlag(OPTION_FLAGS.NOTIFY_VIP_PURCHASE, true);

				// The non-blocking icon lets the flow continue without waiting for the option
				// update to finish.
				SequenceManager.ShowProgressIconNonBlock(true);
				DataManager.accessor.updateOptionFlag((DP_RESULT res)=>{
					SequenceManager.ShowProgressIconNonBlock(false);
				});

				CreateCommonDialog();

				string text = "至此新手教學即將開始。\n";
				text += "可以跳過新手教學。\n\n";
				text += NGUIFontColorTag.green+"【注意點】\n";
				text += "・主線故事一部份會被跳過。\n";
				text += "・戰鬥操作方法會被跳過。\n\n"+NGUIFontColorTag.end;
				text += NGUIFontColorTag.red+"確定要開始新手教學嗎？\n"+NGUIFontColorTag.end;
				
				// OK keeps the tutorial and cancel sets _skipTutorial; both answers continue in
				// GamePrologue.
				_commonDialog.SetCommonDialog((bool ret) => {
					if(this.IsDestroyedWithAssert()){ return; }
					_commonDialog.Dismiss(true);
					_commonDialog = null;
					if (ret) {
						SoundManager.GetSePlayer().PlaySE ("SE_FIX");
					}
					else {
						SoundManager.GetSePlayer().PlaySE ("SE_CANCEL");
						_skipTutorial = true;
					}
					_state = SeqState.GamePrologue;
				},
				                              PanelCommonDialog.TitleType.TextOnly,
				                              "■ 關於新手教學 ■",
				                              text,
				                              true,
				                              true,
				                              false
				                              );
				_commonDialog.SetOKButtonTxt("開始");
				_commonDialog.SetCancelButtonTxt("跳過");
			}
			break;
		case SeqState.GamePrologue:
			// Waits for the drama to end and for every pending load request to drain.
			if(_tutorialDialog.IsEnd() && AssetBundleManager.Get().GetLoadRequestNum() == 0)
			{
				if(_skipTutorial)
				{
					_tutorialDialog.gameObject.SetActive(false);
					SequenceManager.ShowProgressIcon(true);

					// The flag is saved before the skip request, so a relaunch during the skip
					// goes through RestartSkipTutorial.
					PlayerPrefs.SetInt(TutorialManager._playerPrefSkipTutorial, 1);
					PlayerPrefs.Save();
					CreateSkipDigestWindow();
					SkipTutorial();
					_state = SeqState.SkippingTutorial;
				}
				else{
					_state = SeqState.Proceed;
					SequenceManager.ShowProgressIcon(true);
					
					DataManager.accessor.proceedTutorial((res)=>{
						SequenceManager.FinishTransition();
						
						TutorialManager.StartTutorial(TutorialManager.TutorialStep.IntroEnd);

						SequenceManager.ShowProgressIcon(false);
						TutorialManager.NextTutorialSequence(true);
						RewardManager.ClearNewCardList();
						// Max has no case in Update, so the sequence stays idle after this.
						_state = SeqState.Max;
					},2);
				}
			}
			break;
		}
	}

	void LateUpdate() {
		// Runs after all input callbacks of the frame and reopens SelectRandom for the next frame.
		_selectRandom = false;
	}
	// EventCommand
	/////////////////////////////
	public void SequenceCommand( string cmd )
	{
		// Commands are compared by exact string; unknown commands are ignored.
		if(cmd == "ShowCommonDialog")
		{
			SetPlayerNameInfo();
		}
		else if(cmd == "ShowNameDialog")
		{
			_nullTxtInput.SetActive(true);
			_inputName.value = _randomNames[_randomNameIdx];
			_tmpName = _inputName.value;
		}
		else if(cmd == "SetName")
		{
			// Uses the current list name, not the typed text, converts it with ToZenkaku, and
			// sends it without the confirmation dialog.
			_inputName.value = _randomNames[_randomNameIdx];
			_tmpName = _inputName.value;
			_inputName.value = _inputName.value.ToZenkaku();
			SetPlayerNameOnly(_inputName.value);
		}
		else if(cmd == "HidePanel")
		{
			_tutorialDialog.HidePanel();
		}
	}

	public void SelectRandom()
	{
		if (_selectRandom) {
			return;
		}

		SoundManager.GetSePlayer ().PlaySE ("SE_TOUCH");

		_selectRandom = true;
		// Wraps around the list: index 19 becomes 20 % 20 = 0, the first name.
		_randomNameIdx = _randomNameIdx + 1;
		_randomNameIdx = _randomNameIdx % _randomNames.Length;
		_inputName.value = _randomNames[_randomNameIdx];
		_tmpName = _inputName.value;
	}

	public void DecideInput()
	{
		SoundManager.GetSePlayer ().PlaySE ("SE_FIX");
		// Both buttons stay disabled until the confirmation is cancelled or the error dialog is
		// closed.
		_selectRandomName.isEnabled = false;
		_decideName.isEnabled = false;
		_inputName.value = _inputName.value.ToZenkaku();
		SetPlayerName(_inputName.value);
	}

	void SetPlayerName(string input)
	{
		// スペースを消す
		string withoutSpaces = input.Replace(" ", string.Empty);
		withoutSpaces = withoutSpaces.Replace("　", string.Empty);
		// The name must still contain something after half-width and full-width spaces are
		// removed, and the raw input, spaces included, may be at most 6 characters: "      " fails
		// and "A B" passes.
		bool valid = (withoutSpaces.Length > 0 && input.Length <= 6);

		if (valid) {
			// Proceed keeps Update idle while the confirmation dialog is open; if the server
			// rejects the name, the state stays Proceed and only the error dialog is shown.
			_state = SeqState.Proceed;
			CreateCommonDialog();
			string text;

			text = "玩家名稱\n";
			text = text + "「" + input+"」這樣\n";
			text += "可以嗎？";

			_commonDialog.SetCommonDialog((bool res) => {
				if(this.IsDestroyedWithAssert()){ return; }
				_commonDialog.Dismiss(true);
				_commonDialog = null;
				if (res) {
					SoundManager.GetSePlayer().PlaySE ("SE_FIX");
					_nullDLIcon.SetActive(false);
					SequenceManager.ShowProgressIcon(true);
					DataManager.accessor.proceedTutorialWithName((t) => {
						SequenceManager.ShowProgressIcon(false);
						if(t==DP_RESULT.OK){
							_state = SeqState.Comment;
							_step++;
							// Once the name is accepted, any bundle requests still pending are
							// cancelled and the normal retry mode is set again.
							if (AssetBundleManager.Get().GetLoadRequestNum() > 0) {
								AssetBundleManager.Get().CancelRequestAll();
							}
							AssetBundleManager.Get().SetDownloadErrorHandle(AssetBundleManager.ErrorHandleMode.QueryRetry);
							NativePlugin.AvoidIdleTimer(false);
							_nullTxtInput.SetActive(false);
							_tutorialDialog.SetPlayerName();
							_tutorialDialog.ResumeTutorialEvent();
						}
						else{
							SetNameErrorDialog();
						}
						
					}, 1, input, input);
				}
				else {
					SoundManager.GetSePlayer ().PlaySE ("SE_CANCEL");
					_selectRandomName.isEnabled = true;
					_decideName.isEnabled = true;
					// Cancelling returns to name entry with both buttons enabled again.
					_state = SeqState.NameEntry;
				}
			}, 
			                              PanelCommonDialog.TitleType.None,
			                              "",
			                              text,
			                              true,
			                              true,
			                              false
			                              );
			_commonDialog.SetOKButtonTxt("是");
			_commonDialog.SetCancelButtonTxt("不是");
		}else{
			SetNameErrorDialog();
		}
	}

	public void SetPlayerNameOnly(string input)
	{
		// Unlike SetPlayerName, this checks neither length nor spaces and asks for no confirmation
		// before sending.
		_state = SeqState.Proceed;
		_nullDLIcon.SetActive(false);
		SequenceManager.ShowProgressIcon(true);
		DataManager.accessor.proceedTutorialWithName((t) => {
			SequenceManager.ShowProgressIcon(false);
			if(t==DP_RESULT.OK){
				_state = SeqState.Comment;
				_step++;
				if (AssetBundleManager.Get().GetLoadRequestNum() > 0) {
					AssetBundleManager.Get().CancelRequestAll();
				}
				AssetBundleManager.Get().SetDownloadErrorHandle(AssetBundleManager.ErrorHandleMode.QueryRetry);
				NativePlugin.AvoidIdleTimer(false);
				_nullTxtInput.SetActive(false);
				_tutorialDialog.SetPlayerName();
				_tutorialDialog.ResumeTutorialEvent();
			}
			else{
				// The name entry lets the player choose another name.
				_nullTxtInput.SetActive(true);
				SetNameErrorDialog();
			}
			
		}, 1, input, input);
	}

	void CreateCommonDialog()
	{
		// Reuses a dialog that is still open; each dialog callback sets the field to null after
		// Dismiss, so the next call builds a new panel.
		if (_commonDialog != null) {
			return;
		}
		GameObject obj =NGUITools.AddChild(_nullCommonDialog,
		                                   Resources.Load("2D/Prefab/Common/Panel_Common") as GameObject);
		_commonDialog = obj.GetComponent<PanelCommonDialog>();
	}

	void SetNameErrorDialog()
	{
		CreateCommonDialog();
		string text;
		text = "輸入的名字無法使用。\n";
		text += "※名字最多6個字。不能使用圖文字或\n";
		text += "特殊文字。";
		
		_commonDialog.SetCommonDialog((bool res) => {
			if(this.IsDestroyedWithAssert()){ return; }
			SoundManager.GetSePlayer().PlaySE ("SE_FIX");
			_commonDialog.Dismiss(true);
			_commonDialog = null;
			// After the error the input goes back to the current list name and the buttons are
			// enabled again.
			_inputName.value = _randomNames[_randomNameIdx];
			_tmpName = _inputName.value;
			_selectRandomName.isEnabled = true;
			_decideName.isEnabled = true;
		}, 
		                              PanelCommonDialog.TitleType.None,
		                              "",
		                              text,
		                              true,
		                              false,
		                              false
		                              );
		_commonDialog.SetOKButtonTxt("OK");
	}

	void SetPlayerNameInfo()
	{
		CreateCommonDialog();
		string text;

		text = "名字輸入6個字以內。\n\n";
		text += "名字在新手教學結束後\n";
		text += "可隨時從選單中變更";
		
		_commonDialog.SetCommonDialog((bool res) => {
			if(this.IsDestroyedWithAssert()){ return; }
			SoundManager.GetSePlayer().PlaySE ("SE_FIX");
			_commonDialog.Dismiss(true);
			_commonDialog = null;
			// The drama stays paused behind this dialog until OK resumes it.
			_tutorialDialog.ResumeTutorialEvent();
		}, 
		                              PanelCommonDialog.TitleType.TextOnly,
		                              "■關於名字■",
		                              text,
		                              true,
		                              false,
		                              false
		                              );
		_commonDialog.SetOKButtonTxt("OK");
	}

	void OnSubmitName(string inputTxt)
	{
		// An empty submit restores the last kept name; otherwise the text is converted with
		// ToZenkaku and kept.
		if (string.IsNullOrEmpty (inputTxt)) {
			_inputName.value = _tmpName;
		} else {
			inputTxt = inputTxt.ToZenkaku();
			_inputName.value = inputTxt;
			_tmpName = inputTxt;
		}
	}

	public void onSubmit()
	{
		if (string.IsNullOrEmpty (_inputName.value)) {
			// An empty field is replaced by the default name and kept.
			_tmpName = "主角";
			_inputName.value = _tmpName;
		} else {
			_tmpName = _inputName.value;
		}
	}

	public void OnCancel()
	{
		// Puts back the name kept by the last submit or list choice.
		_inputName.value = _tmpName;
	}

	void RestartSkipTutorial()
	{
		_skipTutorial = true;
		int tutorialStepNum = DataManager.user.player.tutorial;
		// Recomputes _step from the server tutorial value, for example a value of 3 gives 6.
		_step = tutorialStepNum*2;
		_tutorialDialog.gameObject.SetActive(false);
		SkipTutorial();
		_state = SeqState.SkippingTutorial;
		SequenceManager.ShowProgressIcon (true);
		CreateSkipDigestWindow();
	}

	private void CreateSkipDigestWindow() {
		// Builds the digest panel once and reuses it on later calls.
		if (_skipDigest == null) {
			GameObject obj = NGUITools.AddChild (_nullCommonDialog, Resources.Load<GameObject> ("2D/Prefab/Tutorial/Panel_Tut_TutorialDigest"));
			_skipDigest = obj.GetComponent<PanelTutorialSkipDigest>();
		}
		if (_skipDigest != null) {
			string player_name = "主角";
			// Falls back to the default name when no player data is loaded.
			if (DataManager.user.player != null) {
				player_name = DataManager.user.player.heroName;
			}
			_skipDigest.Initialize(player_name);
			_skipDigest.Show( delegate() {
				FinishSkipTutorial();
			});
		}
	}

	void FinishSkipTutorial() {
		// Stores 2 before leaving; Start treats any value above zero as a skip to resume.
		PlayerPrefs.SetInt(TutorialManager._playerPrefSkipTutorial, 2);
		PlayerPrefs.Save();
		TutorialManager.StartTutorial(TutorialManager.TutorialStep.IntroduceCompose);
		TutorialManager.UpdateTutorialStep();
		TutorialManager.UpdateDramaChapter();
		SequenceManager.ChangeSequence("Map");
	}

	void SkipTutorial()
	{
		DataManager.accessor.skipTutorial((res) => {
			// Only a successful skip enables the digest OK button. On error the state stays
			// SkippingTutorial and the error window's OK sends the skip again.
			if(res == DP_RESULT.OK){
				SequenceManager.ShowProgressIcon(false);
				if (_skipDigest != null) {
					_skipDigest.EnableOkButton();
				}
				RewardManager.ClearNewCardList();
				_state = SeqState.Max;
			}
			else{
				string text = "因為發生錯誤，無法跳過新手教學た。\n(Err:"+((int)res)+")";
				// The retry runs the whole skip request again from the error window and stops if
				// this object has been destroyed.
				SequenceManager.SetErrorWindow( (_) => {
					if(this.IsDestroyedWithAssert()){ return; }
					SkipTutorial();
				}, text, "OK", null, false );
			}
		});
	}
}
