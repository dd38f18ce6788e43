/*
 * Runs the title screen as a state machine that advances one step per frame in Update, keyed on
 * _mode. The path goes from tap-to-start, through the terms agreement and an optional account
 * transfer, to login, data download, common asset and text loading, and finally a handoff to the
 * tutorial, rune restore or map sequence. Dialogs, panels, button handlers and server callbacks
 * also write _mode directly, so many transitions happen outside Update. A separate cache-clear
 * branch deletes downloaded files on a worker thread and polls it until it finishes.
 * ClearPlayerPref wipes per-account local settings after an account transfer or on a tutorial
 * restart.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;

public class SeqTitle : MonoBehaviour
{
    [SerializeField]
    private GameObject _nullTouchScreen;
    /// <summary>
    /// Start hides every entry. SetForceUseDevBundle reads index 2 and
    /// OnClickUseBuildPipelineAssetBundle reads index 3, so those two need at least that many
    /// entries.
    /// </summary>
    [SerializeField]
    private GameObject[] _nullDebugButtons;
    [SerializeField]
    private GameObject _btnTransfer;
    [SerializeField]
    private GameObject _btnCacheClear;
    [SerializeField]
    private GameObject _btnWebTest;
    [SerializeField]
    private GameObject _progressBar;
    /// <summary>
    /// Filled in DataDownloadWait as the settings loader's finished work count divided by a fixed
    /// total of 52.
    /// </summary>
    [SerializeField]
    private UISlider _progressSlider;
    [SerializeField]
    private UILabel _waitMessage;
    [SerializeField]
    private UILabel _txtVersion;
    [SerializeField]
    private UILabel _txtYourID;
    [SerializeField]
    private UILabel _txtUUID;
    [SerializeField]
    private UISprite _spriteTouch;
    [SerializeField]
    private UISprite _spriteTouchS;
    [SerializeField]
    private Animation _animation;
    /// <summary>
    /// Parent object for every dialog and panel this class creates: agreement, transfer, cache
    /// clear, rune restore and notices.
    /// </summary>
    [SerializeField]
    private GameObject _nullDialog;
    [SerializeField]
    private GameObject _loadMessageObject;

    /// <summary>
    /// Backing store for _mode. Every state change in this class goes through that property.
    /// </summary>
    private SeqTitle.TitleSeq _seqMode;
    /// <summary>
    /// Set by OnTouchScreen and by a confirmed transfer, and reset in StartEntry. It is passed
    /// negated to SettingFiles, and it decides whether DataDownloadOK fetches the user's data
    /// before moving on.
    /// </summary>
    private bool _isContinue;
    /// <summary>
    /// Set by OnClickTransfer. It makes RemoveDialog and CloseAgreementMessage go to
    /// CheckTransAccount instead of LoginRequest.
    /// </summary>
    private bool _checkTransAccount;
    /// <summary>
    /// Set when the transfer panel closes with startGame. The updateAllData callback then wipes
    /// local prefs and rebuilds the push settings from the server's option flags.
    /// </summary>
    private bool _isTransAccount;
    /// <summary>
    /// Max means no tutorial redirect. It takes the player's stored step only when
    /// SequenceManager.IsTutorial() holds after user data arrives.
    /// </summary>
    private TutorialManager.TutorialStep _tutorialStep;
    private SettingFiles _settings;
    /// <summary>
    /// Gates OnTouchScreen. It becomes true only in StartEntry, and it is cleared while the
    /// agreement or transfer panel is up, or once a tap has been taken.
    /// </summary>
    private bool _enableNextSequence;
    /// <summary>
    /// Created lazily in CheckTransAccount and reused while non-null. CloseTransAccountPanel drops
    /// the reference.
    /// </summary>
    private PanelTransAccount _panelTransAcnt;
    private PanelAgreement _panelAgreement;
    private PanelCommonDialog _panelPurchaseInfo;
    /// <summary>
    /// The "deleting" message dialog shown during CacheClear. It is dismissed and nulled when the
    /// worker thread is gone.
    /// </summary>
    private PanelCommonDialog _panelCacheClearDialog;
    /// <summary>
    /// Worker that runs Exec_CacheClear. CacheClearWait polls IsAlive each frame and nulls the
    /// field once the thread has ended.
    /// </summary>
    private Thread _cacheClearThread;
    /// <summary>
    /// Kept between frames so that retries in WaitTipsDownload don't fetch the asset again once it
    /// is found.
    /// </summary>
    private TextAsset _tipsText;
    private TextAsset _storyText;
    /// <summary>
    /// While true, OnTouchScreen ignores taps. QuitCallback sets it back to false.
    /// </summary>
    private bool _bLoginBlock;
    /// <summary>
    /// Added as a component on this object in CheckSetRune. It drives the rune restore flow and
    /// reports back through a callback.
    /// </summary>
    private SeqRestoreSetRune _seqRestoreRune;

    private SeqTitle.TitleSeq _mode
    {
        get
        {
            return this._seqMode;
        }
        set
        {
            this._seqMode = value;
        }
    }

    /// <summary>
    /// Disables FingerGestures for the title screen (OnDestroy re-enables it), hides the entry
    /// controls, and queues CheckStorage so that Update starts the flow on the next frame.
    /// </summary>
    private void Start()
    {
        if (FingerGestures.Instance != null)
        {
            FingerGestures.Instance.enabled = false;
        }
        if (this._nullDebugButtons != null)
        {
            for (int i = 0; i < this._nullDebugButtons.Length; i++)
            {
                this._nullDebugButtons[i].SetActive(false);
            }
        }
        this._nullTouchScreen.SetActive(false);
        this._btnTransfer.SetActive(false);
        this._btnWebTest.SetActive(false);
        this._waitMessage.cachedGameObject.SetActive(false);
        // Update turns CheckStorage into StartEntry on its first frame, and only then are the
        // touch screen and buttons shown.
        this._mode = SeqTitle.TitleSeq.CheckStorage;
        this._waitMessage.text = string.Empty;
        this._waitMessage.cachedGameObject.SetActive(false);
        this._txtVersion.text = "ver " + AppInit.relVersion;
        // Shows the ID cached by the last successful user data load. Until a new login rewrites
        // it, the text may belong to the previous account.
        this._txtYourID.text = PlayerPrefs.GetString("YourID", string.Empty);
        // Runs before Update can reach DataDownload, so stale cached files are removed before any
        // new download starts.
        this.CheckVersion();
        SoundManager.SetSavedVolume();
        SoundManager.GetBgmPlayer().Play("BGM_TITLE_CC3");
        this._tutorialStep = TutorialManager.TutorialStep.Max;
        this._isContinue = false;
        this._checkTransAccount = false;
        this._isTransAccount = false;
        this._enableNextSequence = false;
        this._panelTransAcnt = null;
        // Marks the session as invalid and drops client data, so nothing from an earlier run is
        // reused before login.
        DataManager.session.setSID("INVALID");
        DataManager.clientData.Clear();
    }

    /// <summary>
    /// Wipes cached data files when the stored version fingerprint is missing or differs. The
    /// fingerprint is an HMAC-SHA1 of AppInit.relVersion, keyed by the device model. A first
    /// launch, a new release version or a different model string therefore all trigger one wipe.
    /// The new fingerprint is then stored, so later launches skip the deletion.
    /// </summary>
    private void CheckVersion()
    {
        bool needClear = false;
        string prefKey = "AppVer";
        // The condition is true when deviceModel is null; in that case a fixed key is used in
        // place of one built from the model name.
        string deviceKey = (!(SystemInfo.deviceModel != null)) ? "CC___VC" : ("VC" + SystemInfo.deviceModel + "CC");
        string versionHash = NativePlugin.HMACSHA1(deviceKey, AppInit.relVersion);
        if (!PlayerPrefs.HasKey(prefKey))
        {
            needClear = true;
        }
        else
        {
            string savedHash = PlayerPrefs.GetString(prefKey);
            if (savedHash != versionHash)
            {
                needClear = true;
            }
        }
        if (needClear)
        {
            string documentsPath = FileLoader.GetDocumentsPath();
            // Each pattern ends in a wildcard, so for example "*.data*" also matches ".data2"
            // files. Every GetFiles runs after the previous loop has deleted its matches, so no
            // file is listed twice.
            string[] data4Files = Directory.GetFiles(documentsPath, "*.data4*");
            foreach (string path in data4Files)
            {
                File.Delete(path);
            }
            string[] data3Files = Directory.GetFiles(documentsPath, "*.data3*");
            foreach (string path in data3Files)
            {
                File.Delete(path);
            }
            string[] data2Files = Directory.GetFiles(documentsPath, "*.data2*");
            foreach (string path in data2Files)
            {
                File.Delete(path);
            }
            string[] dataFiles = Directory.GetFiles(documentsPath, "*.data*");
            foreach (string path in dataFiles)
            {
                File.Delete(path);
            }
            string[] binFiles = Directory.GetFiles(documentsPath, "*.bin*");
            foreach (string path in binFiles)
            {
                File.Delete(path);
            }
            string[] datFiles = Directory.GetFiles(documentsPath, "*.dat*");
            foreach (string path in datFiles)
            {
                File.Delete(path);
            }
            // Stored only after every delete has returned. If a delete throws, the key stays
            // unchanged and the next launch tries again.
            PlayerPrefs.SetString(prefKey, versionHash);
            PlayerPrefs.Save();
        }
    }

    private void CheckAssetBundleServer()
    {
    }

    /// <summary>
    /// Resets static caches held by other sequences before the title hands off. StartGame calls it
    /// in every branch. Map statics survive while a tutorial is running, and sort/filter data loads
    /// only when player data exists.
    /// </summary>
    private void InitStaticVariables()
    {
        if (!SequenceManager.IsTutorial())
        {
            SeqMap.ClearMapStaticValues();
        }
        RewardManager.ClearNewCardList();
        SeqPresent.ClearPresentCounts();
        SeqOption.ClearStaticValues();
        SeqCompose.ClearComposeData();
        if (DataManager.user != null && DataManager.user.player != null)
        {
            PartyManager partyManager = new PartyManager(false);
            partyManager.LoadAllSortFilterData();
        }
    }

    /// <summary>
    /// Applies one-time setting changes keyed on the presence of PlayerPrefs flags. For each
    /// missing Push* key, it turns the matching notification option on, sends it to the server and
    /// records the key so the change is not repeated. Server responses are ignored. It reads
    /// DataManager.user.player, so it must run after user data has loaded, which is why it is
    /// called from the updateAllData callback.
    /// </summary>
    private void CheckVersionUpSettings()
    {
        if (!PlayerPrefs.HasKey("PushRecover"))
        {
            PlayerPrefs.SetInt("PushRecover", 1);
            DataManager.user.player.SetOptionFlag(OPTION_FLAGS.NOTIFY_FULL_RECOVER, true);
            DataManager.accessor.updateOptionFlag(delegate (DP_RESULT res)
            {
            });
            // Each delete has its own try, so one failing file is logged and the loop goes on with
            // the rest.
            string[] files = Directory.GetFiles(FileLoader.GetDocumentsPath(), "*.dat");
            foreach (string file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    DebugUtils.LogError(string.Concat(new string[]
                    {
                        "FileDelete Failed:",
                        file,
                        "(",
                        ex.ToString(),
                        ")"
                    }));
                }
            }
        }
        if (!PlayerPrefs.HasKey("PushSearch"))
        {
            PlayerPrefs.SetInt("PushSearch", 1);
            DataManager.user.player.SetOptionFlag(OPTION_FLAGS.NOTIFY_SEARCH_FINISH, true);
            DataManager.accessor.updateOptionFlag(delegate (DP_RESULT res)
            {
            });
        }
        if (!PlayerPrefs.HasKey("PushTeacher"))
        {
            PlayerPrefs.SetInt("PushTeacher", 1);
            DataManager.user.player.SetOptionFlag(OPTION_FLAGS.NOTIFY_TEACHER, true);
            DataManager.accessor.updateOptionFlag(delegate (DP_RESULT res)
            {
            });
        }
        if (!PlayerPrefs.HasKey("CollaboBGMSetting"))
        {
            PlayerPrefs.SetInt("CollaboBGMSetting", 1);
        }
        // Unlike the keys above, these two are checked by value rather than by presence, so a
        // stored 0 is turned back to 1 on every call.
        if (PlayerPrefs.GetInt("PushEnable", 0) == 0)
        {
            PlayerPrefs.SetInt("PushEnable", 1);
        }
        if (PlayerPrefs.GetInt("PushVipPurchase", 0) == 0)
        {
            PlayerPrefs.SetInt("PushVipPurchase", 1);
        }
    }

    /// <summary>
    /// Each frame handles exactly one case. Pass-through states only set the next mode, so a chain
    /// of them takes one frame per step. message and dotCount are used only by WaitResponse.
    /// </summary>
    private void Update()
    {
        string message = string.Empty;
        long dotCount = 0L;
        switch (this._mode)
        {
            case SeqTitle.TitleSeq.CheckStorage:
                this._mode = SeqTitle.TitleSeq.StartEntry;
                break;
            // Shared re-entry point after a login error, a refused agreement or a cancelled
            // transfer. It shows the entry controls again and resets the transfer and continue
            // flags.
            case SeqTitle.TitleSeq.StartEntry:
                this._nullTouchScreen.SetActive(true);
                this._btnTransfer.SetActive(true);
                this._btnCacheClear.SetActive(true);
                this._waitMessage.cachedGameObject.SetActive(false);
                this._isContinue = false;
                this._checkTransAccount = false;
                this._isTransAccount = false;
                this._enableNextSequence = true;
                this._mode = SeqTitle.TitleSeq.WaitEntry;
                break;
            // Idles until a tap, the transfer button or the cache-clear button changes _mode. The
            // back button opens a quit confirmation, and "yes" quits through QuitCallback.
            case SeqTitle.TitleSeq.WaitEntry:
                if (SequenceManager.PollBackButton(false))
                {
                    SystemWindow.SetErrorWindow(delegate (bool res)
                    {
                        if (this.IsDestroyedWithAssert())
                        {
                            return;
                        }
                        if (res)
                        {
                            this.QuitCallback("Index0");
                        }
                    }, "要結束遊戲嗎？", "是", "不是", false);
                }
                break;
            // Hides the entry controls. The agreement panel is shown only while no "ReadAgreement"
            // key exists; otherwise this goes straight to login or to the transfer panel.
            case SeqTitle.TitleSeq.RemoveDialog:
                this._nullTouchScreen.SetActive(false);
                if (this._nullDebugButtons != null)
                {
                    for (int j = 0; j < this._nullDebugButtons.Length; j++)
                    {
                        this._nullDebugButtons[j].SetActive(false);
                    }
                }
                this._btnTransfer.SetActive(false);
                this._btnCacheClear.SetActive(false);
                if (!PlayerPrefs.HasKey("ReadAgreement"))
                {
                    this._enableNextSequence = false;
                    if (this._panelAgreement == null)
                    {
                        GameObject agreementPrefab = Resources.Load("2D/Prefab/Common/Panel_Agreement") as GameObject;
                        GameObject agreementObject = NGUITools.AddChild(this._nullDialog, agreementPrefab);
                        this._panelAgreement = agreementObject.GetComponent<PanelAgreement>();
                    }
                    this._panelAgreement.Initialize(base.gameObject);
                    // CheckAgreement has no case below, so Update idles until something such as
                    // CloseAgreementMessage assigns the next mode.
                    this._mode = SeqTitle.TitleSeq.CheckAgreement;
                }
                else
                {
                    this._mode = ((!this._checkTransAccount) ? SeqTitle.TitleSeq.LoginRequest : SeqTitle.TitleSeq.CheckTransAccount);
                }
                break;
            case SeqTitle.TitleSeq.CheckTransAccount:
                this._enableNextSequence = false;
                if (this._panelTransAcnt == null)
                {
                    GameObject transPrefab = Resources.Load("2D/Prefab/Common/Panel_TransAccount") as GameObject;
                    GameObject transObject = NGUITools.AddChild(this._nullDialog, transPrefab);
                    this._panelTransAcnt = transObject.GetComponent<PanelTransAccount>();
                }
                this._panelTransAcnt.Initialize(base.gameObject);
                // OnTransAccount has no case, so the flow waits here until CloseTransAccountPanel
                // picks the next mode.
                this._mode = SeqTitle.TitleSeq.OnTransAccount;
                break;
            case SeqTitle.TitleSeq.LoginRequest:
                // Clears all cached data before logging in. OnLoginResult receives the answer and
                // sets LoginOK or QueryRetry.
                DataManager.ClearAll();
                this._waitMessage.cachedGameObject.SetActive(true);
                SequenceManager.ShowProgressIcon(true);
                DataManager.accessor.startLogin(new Action<DP_RESULT>(this.OnLoginResult), false);
                this._mode = SeqTitle.TitleSeq.WaitResponse;
                break;
            case SeqTitle.TitleSeq.WaitResponse:
                {
                    message = "正在登入";
                    // Ticks count 100 ns units, so dividing by 1,000,000 gives tenths of a second,
                    // and mod 3 cycles 0, 1, 2 every 0.3 s. The loop adds a dot for each k up to
                    // dotCount and a full-width space for the rest, which keeps the width fixed.
                    // For example, dotCount 1 gives two dots and one space.
                    dotCount = DateTime.Now.Ticks / 1000000L % 3L;
                    for (int k = 0; k < 3; k++)
                    {
                        if (k <= dotCount)
                        {
                            message += "・";
                        }
                        else
                        {
                            message += "\u3000";
                        }
                    }
                    this._waitMessage.text = message;
                    break;
                }
            // Waits for the login error window; its button sets StartEntry.
            case SeqTitle.TitleSeq.QueryRetry:
                break;
            case SeqTitle.TitleSeq.LoginOK:
                this._mode = SeqTitle.TitleSeq.DataDownload;
                break;
            case SeqTitle.TitleSeq.DataDownload:
                this._waitMessage.cachedGameObject.SetActive(false);
                this._progressBar.SetActive(true);
                this._progressSlider.value = 0f;
                this._mode = SeqTitle.TitleSeq.DataDownloadWait;
                // The idle timer is held off during the download and released in DataDownloadOK.
                this._settings = new SettingFiles(!this._isContinue);
                NativePlugin.AvoidIdleTimer(true);
                break;
            case SeqTitle.TitleSeq.DataDownloadWait:
                {
                    // The total is fixed at 52 units, so a FinishWorkNum of 13 shows 0.25. The
                    // slider is set before Update2 runs, so it reflects the previous frame's
                    // count.
                    float totalWorkNum = 52f;
                    this._progressSlider.value = this._settings.FinishWorkNum / totalWorkNum;
                    SettingFiles.State2 state = this._settings.Update2();
                    if (state == SettingFiles.State2.Done)
                    {
                        this._mode = SeqTitle.TitleSeq.DataDownloadOK;
                        this._progressBar.SetActive(false);
                        // Warms up shaders once, after the last setting file is done and before
                        // any game scene loads.
                        Shader.WarmupAllShaders();
                    }
                    break;
                }
            case SeqTitle.TitleSeq.DataDownloadOK:
                DataManager.ClearProgress();
                NativePlugin.AvoidIdleTimer(false);
                if (this._isContinue)
                {
                    // WaitUserData has no case, so Update waits until the updateAllData callback
                    // sets CheckReward.
                    this._mode = SeqTitle.TitleSeq.WaitUserData;
                    HasExpansionManager.LoadCharaIdList();
                    DataManager.accessor.updateAllData(delegate (DP_RESULT result)
                    {
                        if (this.IsDestroyedWithAssert())
                        {
                            return;
                        }
                        // Runs after user data exists, because it writes option flags on
                        // DataManager.user.player.
                        this.CheckVersionUpSettings();
                        if (this._isTransAccount)
                        {
                            // After an account transfer, prefs from the old account are cleared
                            // first. The Push* keys are then rebuilt from the new account's server
                            // flags, 1 when a flag is set and 0 otherwise.
                            this.ClearPlayerPref();
                            PlayerPrefs.SetInt("PushEnable", 1);
                            PlayerPrefs.SetInt("PushRaid", (!DataManager.user.player.CheckOptionFlag(OPTION_FLAGS.NOTIFY_RAID_RESCUE)) ? 0 : 1);
                            PlayerPrefs.SetInt("PushRecover", (!DataManager.user.player.CheckOptionFlag(OPTION_FLAGS.NOTIFY_FULL_RECOVER)) ? 0 : 1);
                            PlayerPrefs.SetInt("PushSearch", (!DataManager.user.player.CheckOptionFlag(OPTION_FLAGS.NOTIFY_SEARCH_FINISH)) ? 0 : 1);
                            PlayerPrefs.SetInt("PushTeacher", (!DataManager.user.player.CheckOptionFlag(OPTION_FLAGS.NOTIFY_TEACHER)) ? 0 : 1);
                            PlayerPrefs.SetInt("PushVipPurchase", (!DataManager.user.player.CheckOptionFlag(OPTION_FLAGS.NOTIFY_VIP_PURCHASE)) ? 0 : 1);
                        }
                        int openId = 0;
                        // If open_id is not an integer, the cached ID text stays unchanged. "#,0"
                        // adds group separators, so 1234567 becomes "ID:1,234,567" under a culture
                        // that uses commas.
                        if (int.TryParse(DataManager.user.player.open_id, out openId))
                        {
                            string yourId = "ID:" + openId.ToString("#,0");
                            PlayerPrefs.SetString("YourID", yourId);
                            this._txtYourID.text = yourId;
                        }
                        if (SequenceManager.IsTutorial())
                        {
                            this._tutorialStep = (TutorialManager.TutorialStep)DataManager.user.player.tutorial;
                            TutorialManager.StartTutorial(false);
                        }
                        this._mode = SeqTitle.TitleSeq.CheckReward;
                    });
                }
                else
                {
                    this._mode = SeqTitle.TitleSeq.CheckReward;
                }
                break;
            case SeqTitle.TitleSeq.CheckReward:
                this._mode = SeqTitle.TitleSeq.WaitCommonDownload;
                break;
            // Waits until the asset bundle manager has no pending request file. Both loaders are
            // called before the test, so tips and story each start loading even when the other is
            // missing.
            case SeqTitle.TitleSeq.WaitCommonDownload:
                if (!AssetBundleManager.Get().isLoadRequestFile())
                {
                    SoundManager.GetSePlayer().finishLoadSEData();
                    bool tipsReady = this.CreateTips();
                    bool storyReady = this.CreateStory();
                    if (tipsReady && storyReady)
                    {
                        this._mode = SeqTitle.TitleSeq.StartGame;
                    }
                    else
                    {
                        this._mode = SeqTitle.TitleSeq.WaitTipsDownload;
                    }
                }
                break;
            // Retries both loaders each frame until each text asset is found and parsed.
            case SeqTitle.TitleSeq.WaitTipsDownload:
                {
                    bool tipsLoaded = this.CreateTips();
                    bool storyLoaded = this.CreateStory();
                    if (tipsLoaded && storyLoaded)
                    {
                        this._mode = SeqTitle.TitleSeq.StartGame;
                    }
                    break;
                }
            // Chooses between a tutorial in progress, a pending rune setup and the map.
            // InitStaticVariables runs after the chosen branch in every case, including
            // CheckSetRune.
            case SeqTitle.TitleSeq.StartGame:
                SequenceManager.ShowProgressIcon(false);
                if (this._tutorialStep < TutorialManager.TutorialStep.Max)
                {
                    SoundManager.GetBgmPlayer().FadeOut(0.5f);
                    // The skip flag is read here, before the IntroDrama branch below clears it with
                    // ClearPlayerPref.
                    int skipTutorial = PlayerPrefs.GetInt(TutorialManager._playerPrefSkipTutorial, 0);
                    // Skipping applies only to steps up to IntroduceCompose in enum order. Later steps
                    // resume normally even when the flag is set.
                    if (skipTutorial == 1 && this._tutorialStep <= TutorialManager.TutorialStep.IntroduceCompose)
                    {
                        SequenceManager.ChangeSequence("Intro", TransitionType.FadeWait);
                    }
                    else if (this._tutorialStep == TutorialManager.TutorialStep.TutorialQuest_1 || this._tutorialStep == TutorialManager.TutorialStep.TutorialQuest_2)
                    {
                        this.StartTutorialQuest();
                    }
                    else
                    {
                        string tutorialSeqName = TutorialManager.GetTutorialSeqName(this._tutorialStep);
                        TransitionType transitionType = TransitionType.Fade;
                        if (this._tutorialStep == TutorialManager.TutorialStep.IntroDrama)
                        {
                            // Starting over from the intro drama wipes the account's local prefs.
                            this.ClearPlayerPref();
                            transitionType = TransitionType.FadeWait;
                        }
                        else if (this._tutorialStep == TutorialManager.TutorialStep.UserNameEntry || this._tutorialStep == TutorialManager.TutorialStep.IntroEnd)
                        {
                            transitionType = TransitionType.FadeWait;
                        }
                        SequenceManager.ChangeSequence(tutorialSeqName, transitionType);
                    }
                    // Terminate has no case, so Update does nothing more while the sequence change
                    // takes over.
                    this._mode = SeqTitle.TitleSeq.Terminate;
                }
                else if (DataManager.rune.compose.IsNeedRuneSet())
                {
                    this._mode = SeqTitle.TitleSeq.CheckSetRune;
                }
                else
                {
                    SoundManager.GetBgmPlayer().FadeOut(0.5f);
                    SequenceManager.ChangeSequence("Map", TransitionType.FadeWait);
                    this._mode = SeqTitle.TitleSeq.Terminate;
                }
                this.InitStaticVariables();
                break;
            case SeqTitle.TitleSeq.CheckSetRune:
                // Adds the rune restore flow to this object. Its callback chooses between the
                // compose result screen, which returns to the map, and the map itself.
                this._seqRestoreRune = base.gameObject.AddComponent<SeqRestoreSetRune>();
                this._seqRestoreRune.Initialize(this._nullDialog);
                this._seqRestoreRune.StartSeq(delegate (bool ret)
                {
                    SoundManager.GetBgmPlayer().FadeOut(0.5f);
                    if (ret)
                    {
                        // On success, the compose result screen shows a weapon-evolve result when
                        // the weapon changed and a rune-get result otherwise, with the effect
                        // animation skipped.
                        DataManager.user.player.composeInfo = DataManager.rune.compose.CreateCharaResultInfo();
                        SeqComposeResult.ReturnSeqName = "Map";
                        if (DataManager.user.player.composeInfo.IsChangeWeapon())
                        {
                            SeqComposeResult.ComposeExecMode = SeqComposeResult.ExecMode.WeaponEvolve;
                        }
                        else
                        {
                            SeqComposeResult.ComposeExecMode = SeqComposeResult.ExecMode.RuneGetCompose;
                        }
                        SeqComposeResult.IsSkipComposeEffect = true;
                        SequenceManager.ChangeSequence("ComposeResult", TransitionType.FadeWait);
                    }
                    else
                    {
                        SequenceManager.ChangeSequence("Map", TransitionType.FadeWait);
                    }
                });
                this._mode = SeqTitle.TitleSeq.WaitSetRuneSeq;
                break;
            case SeqTitle.TitleSeq.WaitSetRuneSeq:
                break;
            // Creates the confirmation dialog once and moves to the wait state in the same frame,
            // so later frames don't create it again. Confirm leads to CacheClear, and cancel
            // returns to WaitEntry.
            case SeqTitle.TitleSeq.CacheClearDialog:
                {
                    GameObject confirmObject = NGUITools.AddChild(this._nullDialog, Resources.Load("2D/Prefab/Common/Panel_Common") as GameObject);
                    PanelCommonDialog clear_dialog = confirmObject.GetComponent<PanelCommonDialog>();
                    string desc = "進行遊戲資料清除。\n無法登入、遊戲畫面怪怪等的現象\n有可能因此改善。\n\n[c][FF0000]※進行本操作、玩家資料並不會被刪除。" + NGUIFontColorTag.end + "\n刪除遊戲資料後，建議進行一次下載遊戲。";
                    clear_dialog.SetCommonDialog(delegate (bool res)
                    {
                        if (this.IsDestroyedWithAssert())
                        {
                            return;
                        }
                        if (res)
                        {
                            SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
                            clear_dialog.Dismiss(true);
                            this._mode = SeqTitle.TitleSeq.CacheClear;
                        }
                        else
                        {
                            SoundManager.GetSePlayer().PlaySE("SE_CANCEL");
                            clear_dialog.Dismiss(true);
                            this._mode = SeqTitle.TitleSeq.WaitEntry;
                        }
                    }, PanelCommonDialog.TitleType.None, string.Empty, desc, true, true, false);
                    clear_dialog.SetOKButtonTxt("刪除");
                    clear_dialog.SetCancelButtonTxt("返回");
                    this._mode = SeqTitle.TitleSeq.CacheClearDialogWait;
                    break;
                }
            case SeqTitle.TitleSeq.CacheClearDialogWait:
                break;
            // Shows a message with no buttons while clearing. Sort/filter prefs are cleared here
            // on the main thread because PlayerPrefs is a Unity API, and the documents path is
            // resolved before the thread starts. The worker therefore only uses System.IO.
            case SeqTitle.TitleSeq.CacheClear:
                {
                    if (this._panelCacheClearDialog != null)
                    {
                        this._panelCacheClearDialog.Dismiss();
                        this._panelCacheClearDialog = null;
                    }
                    GameObject clearingObject = NGUITools.AddChild(this._nullDialog, Resources.Load("2D/Prefab/Common/Panel_Common") as GameObject);
                    this._panelCacheClearDialog = clearingObject.GetComponent<PanelCommonDialog>();
                    string clearingMessage = "遊戲資訊刪除中。\n請稍等。";
                    this._panelCacheClearDialog.SetCommonDialog(delegate (bool res)
                    {
                    }, PanelCommonDialog.TitleType.None, string.Empty, clearingMessage, false, false, false);
                    this.ClearUserPrefSortFilter();
                    string documentsPath = FileLoader.GetDocumentsPath();
                    this._cacheClearThread = new Thread(delegate ()
                    {
                        try
                        {
                            this.Exec_CacheClear(documentsPath);
                        }
                        catch (Exception ex)
                        {
                            DebugUtils.LogError(string.Concat(new string[]
                            {
                                "CacheClearError: ",
                                ex.Message,
                                "\n stack:",
                                ex.StackTrace
                            }));
                        }
                    });
                    this._cacheClearThread.Start();
                    this._mode = SeqTitle.TitleSeq.CacheClearWait;
                    break;
                }
            // Either a null thread or one that is no longer alive counts as finished. Both paths
            // dismiss the message dialog and move to CacheClearFinish.
            case SeqTitle.TitleSeq.CacheClearWait:
                if (this._cacheClearThread == null)
                {
                    if (this._panelCacheClearDialog != null)
                    {
                        this._panelCacheClearDialog.Dismiss();
                        this._panelCacheClearDialog = null;
                    }
                    this._mode = SeqTitle.TitleSeq.CacheClearFinish;
                }
                else if (!this._cacheClearThread.IsAlive)
                {
                    if (this._panelCacheClearDialog != null)
                    {
                        this._panelCacheClearDialog.Dismiss();
                        this._panelCacheClearDialog = null;
                    }
                    this._cacheClearThread = null;
                    this._mode = SeqTitle.TitleSeq.CacheClearFinish;
                }
                break;
            // Shows a completion notice whose OK button returns to WaitEntry, where the entry
            // controls are still active.
            case SeqTitle.TitleSeq.CacheClearFinish:
                {
                    GameObject finishObject = NGUITools.AddChild(this._nullDialog, Resources.Load("2D/Prefab/Common/Panel_Common") as GameObject);
                    PanelCommonDialog finish_dialog = finishObject.GetComponent<PanelCommonDialog>();
                    string finishDesc = "遊戲資訊已清除。";
                    finish_dialog.SetCommonDialog(delegate (bool res)
                    {
                        if (this.IsDestroyedWithAssert())
                        {
                            return;
                        }
                        SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
                        finish_dialog.Dismiss(true);
                        this._mode = SeqTitle.TitleSeq.WaitEntry;
                    }, PanelCommonDialog.TitleType.None, string.Empty, finishDesc, true, false, false);
                    finish_dialog.SetOKButtonTxt("OK");
                    this._mode = SeqTitle.TitleSeq.CacheClearFinishWait;
                    break;
                }
            case SeqTitle.TitleSeq.CacheClearFinishWait:
                break;
        }
    }

    /// <summary>
    /// Handles the agreement result. Accepting stores "ReadAgreement" so RemoveDialog skips the
    /// panel on later runs, then routes to the transfer panel or to login. Declining shows a notice
    /// whose button goes back to StartEntry, so the agreement appears again on the next tap.
    /// </summary>
    public void CloseAgreementMessage(bool accept)
    {
        if (accept)
        {
            this._mode = ((!this._checkTransAccount) ? SeqTitle.TitleSeq.LoginRequest : SeqTitle.TitleSeq.CheckTransAccount);
            PlayerPrefs.SetInt("ReadAgreement", 1);
        }
        else
        {
            GameObject dialogPrefab = Resources.Load("2D/Prefab/Common/Panel_Common") as GameObject;
            GameObject dialogObject = NGUITools.AddChild(this._nullDialog, dialogPrefab);
            PanelCommonDialog checkDialog = dialogObject.GetComponent<PanelCommonDialog>();
            string descTxt = "遊玩鎖鏈戰紀\n需同意使用規範\n";
            checkDialog.SetCommonDialog(delegate (bool res)
            {
                if (this.IsDestroyedWithAssert())
                {
                    return;
                }
                SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
                checkDialog.Dismiss(true);
                this._mode = SeqTitle.TitleSeq.StartEntry;
            }, PanelCommonDialog.TitleType.None, string.Empty, descTxt, true, false, false);
            checkDialog.SetOKButtonTxt("上一頁");
        }
    }

    /// <summary>
    /// Clears the selected helper and enters the tutorial quest. On success it sets static flags
    /// read by PanelTown and PanelAreaMap, then opens the quest's drama event if there is one, and
    /// battle otherwise.
    /// </summary>
    private void StartTutorialQuest()
    {
        DataManager.battle.selectedHelper = null;
        SequenceManager.ShowProgressIcon(true);
        DataManager.accessor.questEntry(delegate (DP_RESULT result)
        {
            // The progress icon is hidden before the destruction check, so it goes away even if
            // this screen is already gone.
            SequenceManager.ShowProgressIcon(false);
            if (this.IsDestroyedWithAssert())
            {
                return;
            }
            // Any result other than OK throws with this message instead of showing a
            // dialog here.
            if (result != DP_RESULT.OK)
            {
                throw new Exception("ReturnToTitle");
            }
            PanelTown._setQuestEffect = true;
            PanelAreaMap._setRouteOpenEffect = true;
            if (DataManager.battle.hasDrama)
            {
                SeqEvent.SetDramaInfo(DataManager.battle.drama.dramaID, DataManager.battle.drama.chapter, false, DataManager.battle.drama, null);
                SequenceManager.ChangeSequence("Event", TransitionType.FadeWait);
            }
            else
            {
                SequenceManager.ChangeSequence(SequenceManager.ChangePattern.Battle);
            }
        }, QuestType.Main, TutorialManager._tutorialQuestID, -1, 0, 0);
    }

    /// <summary>
    /// Restores the gestures that Start disabled, then unloads unreferenced assets and runs a
    /// collection once the title screen goes away.
    /// </summary>
    private void OnDestroy()
    {
        if (FingerGestures.Instance != null)
        {
            FingerGestures.Instance.enabled = true;
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Counts as success only when the result is OK and no soft update is required. Otherwise it
    /// builds an error text with the numeric result code, shows an error window and parks in
    /// QueryRetry.
    /// </summary>
    public void OnLoginResult(DP_RESULT result)
    {
        if (result == DP_RESULT.OK && !AppInit.needSoftUpdate)
        {
            DataManager.session.news = string.Empty;
            this.CheckAssetBundleServer();
            this._mode = SeqTitle.TitleSeq.LoginOK;
        }
        else
        {
            SequenceManager.ShowProgressIcon(false);
            string title = string.Empty;
            string webTxt = string.Empty;
            string webUrl = string.Empty;
            string txt = "[c][D61900]登入錯誤" + NGUIFontColorTag.end + "\n登入時發生不明錯誤\n";
            txt = txt + "(Err: " + (int)result + ")";
            bool needUpdate = false;
            // Forced after the text was built, so the default text still shows the original code.
            // The new code only affects the server-error branch and needUpdate.
            if (AppInit.needSoftUpdate)
            {
                result = DP_RESULT.ERR_API_INVALID_VERSION;
            }
            // Server-supplied message, title and web link replace the defaults. They are then
            // cleared on AppInit, so a later error does not reuse them.
            if (WebClient.isServerError(result))
            {
                txt = AppInit.serverErrorMsg;
                title = AppInit.serverErrorTitle;
                webTxt = AppInit.serverErrorWeb;
                webUrl = AppInit.serverErrorWebUrl;
                AppInit.serverErrorMsg = string.Empty;
                AppInit.serverErrorTitle = string.Empty;
                AppInit.serverErrorWeb = string.Empty;
                AppInit.serverErrorWebUrl = string.Empty;
                if (result == DP_RESULT.ERR_API_INVALID_VERSION)
                {
                    needUpdate = true;
                }
            }
            SequenceManager.SetErrorWindow(delegate (bool res)
            {
                if (this.IsDestroyedWithAssert())
                {
                    return;
                }
                SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
                // With needUpdate the button reads as an update button and opens the store page.
                // Either way the screen returns to StartEntry.
                if (needUpdate)
                {
                    Application.OpenURL(AppInit.StoreURL);
                }
                this._mode = SeqTitle.TitleSeq.StartEntry;
            }, txt, (!needUpdate) ? "OK" : "更新", null, title, webTxt, webUrl, false);
            this._mode = SeqTitle.TitleSeq.QueryRetry;
        }
    }

    /// <summary>
    /// Deletes per-account local settings, one key at a time, each guarded by HasKey. It also
    /// resets the volume, clears sort/filter keys and calls several static clear helpers.
    /// Area-specific keys are removed only when DataManager.map and its area list are non-null.
    /// </summary>
    private void ClearPlayerPref()
    {
        if (PlayerPrefs.HasKey("WorldId"))
        {
            PlayerPrefs.DeleteKey("WorldId");
        }
        if (DataManager.map != null)
        {
            daAreaInfo[] areas = DataManager.map.getAreas();
            if (areas != null)
            {
                foreach (daAreaInfo areaInfo in areas)
                {
                    // Three keys per area are built from the area ID; for example, area 12 gives
                    // "LastFrom12", "LastTo12" and "LastRatio12".
                    string key = "LastFrom" + areaInfo.areaId.ToString();
                    if (PlayerPrefs.HasKey(key))
                    {
                        PlayerPrefs.DeleteKey(key);
                    }
                    key = "LastTo" + areaInfo.areaId.ToString();
                    if (PlayerPrefs.HasKey(key))
                    {
                        PlayerPrefs.DeleteKey(key);
                    }
                    key = "LastRatio" + areaInfo.areaId.ToString();
                    if (PlayerPrefs.HasKey(key))
                    {
                        PlayerPrefs.DeleteKey(key);
                    }
                }
            }
        }
        if (PlayerPrefs.HasKey("CappedArea"))
        {
            PlayerPrefs.DeleteKey("CappedArea");
        }
        if (PlayerPrefs.HasKey("SupporterOpen"))
        {
            PlayerPrefs.DeleteKey("SupporterOpen");
        }
        if (PlayerPrefs.HasKey("ConquestStageNum"))
        {
            PlayerPrefs.DeleteKey("ConquestStageNum");
        }
        if (PlayerPrefs.HasKey("PanelCoopRaidCutIn" + 0))
        {
            PlayerPrefs.DeleteKey("PanelCoopRaidCutIn" + 0);
        }
        if (PlayerPrefs.HasKey("SearchAreaOpen"))
        {
            PlayerPrefs.DeleteKey("SearchAreaOpen");
        }
        if (PlayerPrefs.HasKey("SearchMaterialFirstIn"))
        {
            PlayerPrefs.DeleteKey("SearchMaterialFirstIn");
        }
        if (PlayerPrefs.HasKey("MFWorldOpen"))
        {
            PlayerPrefs.DeleteKey("MFWorldOpen");
        }
        // Party name keys use indices 0 to PartyManager._maxPartySetNum − 1 for normal, conquest
        // and tower parties.
        for (int j = 0; j < PartyManager._maxPartySetNum; j++)
        {
            if (PlayerPrefs.HasKey("PartyName" + j))
            {
                PlayerPrefs.DeleteKey("PartyName" + j);
            }
            if (PlayerPrefs.HasKey("ConquestPartyName" + j))
            {
                PlayerPrefs.DeleteKey("ConquestPartyName" + j);
            }
            if (PlayerPrefs.HasKey("TowerPartyName" + j))
            {
                PlayerPrefs.DeleteKey("TowerPartyName" + j);
            }
        }
        if (PlayerPrefs.HasKey("BattlePartyIdx"))
        {
            PlayerPrefs.DeleteKey("BattlePartyIdx");
        }
        if (PlayerPrefs.HasKey("TowerBattlePartyIdx"))
        {
            PlayerPrefs.DeleteKey("TowerBattlePartyIdx");
        }
        if (PlayerPrefs.HasKey("GachaNew"))
        {
            PlayerPrefs.DeleteKey("GachaNew");
        }
        this.ClearUserPrefSortFilter();
        if (PlayerPrefs.HasKey("HighAndLowFirstIn"))
        {
            PlayerPrefs.DeleteKey("HighAndLowFirstIn");
        }
        if (PlayerPrefs.HasKey("CasinoRaceFirstIn"))
        {
            PlayerPrefs.DeleteKey("CasinoRaceFirstIn");
        }
        SoundManager.SetDefaultVolume();
        // Covers indices 0 to 4 of the total-war key.
        for (int k = 0; k < 5; k++)
        {
            string totalWarKey = PanelTotalWar._playerPrefs + k;
            if (PlayerPrefs.HasKey(totalWarKey))
            {
                PlayerPrefs.DeleteKey(totalWarKey);
            }
        }
        if (PlayerPrefs.HasKey(PanelTotalWarTargetSelect._playerPrefs))
        {
            PlayerPrefs.DeleteKey(PanelTotalWarTargetSelect._playerPrefs);
        }
        if (PlayerPrefs.HasKey("MenuTotalWarExpered"))
        {
            PlayerPrefs.DeleteKey("MenuTotalWarExpered");
        }
        if (PlayerPrefs.HasKey("MenuTotalWarID"))
        {
            PlayerPrefs.DeleteKey("MenuTotalWarID");
        }
        DataManager.session.ClearContinuousTotal();
        if (PlayerPrefs.HasKey(PanelNotify._playerPrefsAlchemyOpenInfo))
        {
            PlayerPrefs.DeleteKey(PanelNotify._playerPrefsAlchemyOpenInfo);
        }
        if (PlayerPrefs.HasKey(PanelNotify._playerPrefsTeacherOpenInfo))
        {
            PlayerPrefs.DeleteKey(PanelNotify._playerPrefsTeacherOpenInfo);
        }
        if (PlayerPrefs.HasKey(PanelNotify._playerPrefsStudentOpenInfo))
        {
            PlayerPrefs.DeleteKey(PanelNotify._playerPrefsStudentOpenInfo);
        }
        if (PlayerPrefs.HasKey(PanelNotify._playerPrefsUzuOpenInfo))
        {
            PlayerPrefs.DeleteKey(PanelNotify._playerPrefsUzuOpenInfo);
        }
        if (PlayerPrefs.HasKey(PanelNotify._playerPrefsReleaseDenjuInfo))
        {
            PlayerPrefs.DeleteKey(PanelNotify._playerPrefsReleaseDenjuInfo);
        }
        if (PlayerPrefs.HasKey(PanelNotify._playerPrefsDenjuInfo))
        {
            PlayerPrefs.DeleteKey(PanelNotify._playerPrefsDenjuInfo);
        }
        if (PlayerPrefs.HasKey(PanelNotify._playerPrefsSelectVersionInfo))
        {
            PlayerPrefs.DeleteKey(PanelNotify._playerPrefsSelectVersionInfo);
        }
        if (PlayerPrefs.HasKey(PanelNotify._playerPrefsDenjuOpenInfo))
        {
            PlayerPrefs.DeleteKey(PanelNotify._playerPrefsDenjuOpenInfo);
        }
        if (PlayerPrefs.HasKey(PanelNotify._playerPrefsTotalWarID))
        {
            PlayerPrefs.DeleteKey(PanelNotify._playerPrefsTotalWarID);
        }
        if (PlayerPrefs.HasKey(SeqAlchemy.FirstEnterRegistryName))
        {
            PlayerPrefs.DeleteKey(SeqAlchemy.FirstEnterRegistryName);
        }
        if (PlayerPrefs.HasKey(SeqAlchemy.EventFirstEnterRegistryName))
        {
            PlayerPrefs.DeleteKey(SeqAlchemy.EventFirstEnterRegistryName);
        }
        if (PlayerPrefs.HasKey(PanelWepSkin._playerPrefsWeaponSkinChangeOpenInfo))
        {
            PlayerPrefs.DeleteKey(PanelWepSkin._playerPrefsWeaponSkinChangeOpenInfo);
        }
        if (PlayerPrefs.HasKey(PanelSearchTeacher._playerPrefsFriendSearchInfo))
        {
            PlayerPrefs.DeleteKey(PanelSearchTeacher._playerPrefsFriendSearchInfo);
        }
        if (PlayerPrefs.HasKey(PanelTeacherRegist._playerPrefsTeacherRegistInfo))
        {
            PlayerPrefs.DeleteKey(PanelTeacherRegist._playerPrefsTeacherRegistInfo);
        }
        if (PlayerPrefs.HasKey(RaceInterfaceCtrl.casinoRaceFirstInString))
        {
            PlayerPrefs.DeleteKey(RaceInterfaceCtrl.casinoRaceFirstInString);
        }
        if (PlayerPrefs.HasKey(PanelEventButton._playerPrefsEventWindowTime))
        {
            PlayerPrefs.DeleteKey(PanelEventButton._playerPrefsEventWindowTime);
        }
        if (PlayerPrefs.HasKey(PanelNormalTown._playerPrefsMainQuestDifficulty))
        {
            PlayerPrefs.DeleteKey(PanelNormalTown._playerPrefsMainQuestDifficulty);
        }
        if (PlayerPrefs.HasKey(PanelNormalTown._playerPrefsActiveQuestTab))
        {
            PlayerPrefs.DeleteKey(PanelNormalTown._playerPrefsActiveQuestTab);
        }
        if (PlayerPrefs.HasKey(SequenceManager._playerPrefsSequenceMapV3))
        {
            PlayerPrefs.DeleteKey(SequenceManager._playerPrefsSequenceMapV3);
        }
        if (PlayerPrefs.HasKey(MasterSpDramaData._playerPrefs))
        {
            PlayerPrefs.DeleteKey(MasterSpDramaData._playerPrefs);
        }
        if (PlayerPrefs.HasKey(PanelBGLoading._playerPrefs))
        {
            PlayerPrefs.DeleteKey(PanelBGLoading._playerPrefs);
        }
        if (PlayerPrefs.HasKey(PanelPartyCheck._playerPrefsDramaSkip))
        {
            PlayerPrefs.DeleteKey(PanelPartyCheck._playerPrefsDramaSkip);
        }
        if (PlayerPrefs.HasKey(PanelStoryButton._playerPrefs))
        {
            PlayerPrefs.DeleteKey(PanelStoryButton._playerPrefs);
        }
        if (PlayerPrefs.HasKey(PanelChartMap._playerPrefsLastMainQuest))
        {
            PlayerPrefs.DeleteKey(PanelChartMap._playerPrefsLastMainQuest);
        }
        daQuest.ClearLastV3MainQuestTime();
        if (PlayerPrefs.HasKey("BSpeed"))
        {
            PlayerPrefs.DeleteKey("BSpeed");
        }
        if (PlayerPrefs.HasKey("BSpeedUP"))
        {
            PlayerPrefs.DeleteKey("BSpeedUP");
        }
        for (int l = 0; l < PanelCommonTutorialDialog._playerPrefs.Length; l++)
        {
            if (PlayerPrefs.HasKey(PanelCommonTutorialDialog._playerPrefs[l]))
            {
                PlayerPrefs.DeleteKey(PanelCommonTutorialDialog._playerPrefs[l]);
            }
        }
        if (PlayerPrefs.HasKey(TutorialManager._playerPrefSkipTutorial))
        {
            PlayerPrefs.DeleteKey(TutorialManager._playerPrefSkipTutorial);
        }
        // "{0:D2}" pads to two digits, so ID 31 gives the base key followed by "_31".
        int[] townIds = new int[]
        {
            31,
            32,
            33,
            34,
            35
        };
        for (int m = 0; m < townIds.Length; m++)
        {
            string townKey = PanelV3Map._playerPrefsV3LastTownID + string.Format("_{0:D2}", townIds[m]);
            if (PlayerPrefs.HasKey(townKey))
            {
                PlayerPrefs.DeleteKey(townKey);
            }
        }
        if (PlayerPrefs.HasKey(NewQuestIcon.PlayerPrefNameNewEventQuest))
        {
            PlayerPrefs.DeleteKey(NewQuestIcon.PlayerPrefNameNewEventQuest);
        }
        if (PlayerPrefs.HasKey(NewQuestIcon.PlayerPrefNameNewCollaboQuest))
        {
            PlayerPrefs.DeleteKey(NewQuestIcon.PlayerPrefNameNewCollaboQuest);
        }
        if (PlayerPrefs.HasKey(NewQuestIcon.PlayerPrefNameNewLegend1Quest))
        {
            PlayerPrefs.DeleteKey(NewQuestIcon.PlayerPrefNameNewLegend1Quest);
        }
        if (PlayerPrefs.HasKey(NewQuestIcon.PlayerPrefNameNewLegend2Quest))
        {
            PlayerPrefs.DeleteKey(NewQuestIcon.PlayerPrefNameNewLegend2Quest);
        }
        if (PlayerPrefs.HasKey(NewQuestIcon.PlayerPrefNameNewDailyQuest))
        {
            PlayerPrefs.DeleteKey(NewQuestIcon.PlayerPrefNameNewDailyQuest);
        }
        if (PlayerPrefs.HasKey(NewQuestIcon.PlayerPrefNameNewChallengeQuest))
        {
            PlayerPrefs.DeleteKey(NewQuestIcon.PlayerPrefNameNewChallengeQuest);
        }
        if (PlayerPrefs.HasKey(NewQuestIcon.PlayerPrefNameNewPastQuest))
        {
            PlayerPrefs.DeleteKey(NewQuestIcon.PlayerPrefNameNewPastQuest);
        }
        if (PlayerPrefs.HasKey(NewQuestIcon.PlayerPrefNameNewGrandSagaQuest))
        {
            PlayerPrefs.DeleteKey(NewQuestIcon.PlayerPrefNameNewGrandSagaQuest);
        }
        if (PlayerPrefs.HasKey(NewQuestIcon.PlyaerPrefNameNewOpenSeaQuest))
        {
            PlayerPrefs.DeleteKey(NewQuestIcon.PlyaerPrefNameNewOpenSeaQuest);
        }
        if (PlayerPrefs.HasKey("ExchangeShopSelectPref"))
        {
            PlayerPrefs.DeleteKey("ExchangeShopSelectPref");
        }
        if (PlayerPrefs.HasKey(PanelMopUp._playerPrefsMopUpHowToPlay))
        {
            PlayerPrefs.DeleteKey(PanelMopUp._playerPrefsMopUpHowToPlay);
        }
        if (PlayerPrefs.HasKey(MainQuestFilter._playerPrefsMainQuestFilter))
        {
            PlayerPrefs.DeleteKey(MainQuestFilter._playerPrefsMainQuestFilter);
        }
        if (PlayerPrefs.HasKey(daTower.TowerFirstTutorialReadPrefsName))
        {
            PlayerPrefs.DeleteKey(daTower.TowerFirstTutorialReadPrefsName);
        }
        if (PlayerPrefs.HasKey(daTower.NewSeasonDialogPrefsName))
        {
            PlayerPrefs.DeleteKey(daTower.NewSeasonDialogPrefsName);
        }
        if (PlayerPrefs.HasKey(daTower.PlayerPrefNewTowerHelp))
        {
            PlayerPrefs.DeleteKey(daTower.PlayerPrefNewTowerHelp);
        }
        string normalFirstVisitPrefsName = daTower.GetTowerFirstVisitReadPrefsName(daTower.TowerType.Normal);
        string hardFirstVisitPrefsName = daTower.GetTowerFirstVisitReadPrefsName(daTower.TowerType.Hard);
        if (PlayerPrefs.HasKey(normalFirstVisitPrefsName))
        {
            PlayerPrefs.DeleteKey(normalFirstVisitPrefsName);
        }
        if (PlayerPrefs.HasKey(hardFirstVisitPrefsName))
        {
            PlayerPrefs.DeleteKey(hardFirstVisitPrefsName);
        }
        if (PlayerPrefs.HasKey(PanelSortieEntrance.SortieFirstTutorialReadPrefsName))
        {
            PlayerPrefs.DeleteKey(PanelSortieEntrance.SortieFirstTutorialReadPrefsName);
        }
        if (PlayerPrefs.HasKey(PanelSortiePartyConfirm.chainNewRecordKey))
        {
            PlayerPrefs.DeleteKey(PanelSortiePartyConfirm.chainNewRecordKey);
        }
        if (PlayerPrefs.HasKey(UtilSpeedrun.FirstTransition))
        {
            PlayerPrefs.DeleteKey(UtilSpeedrun.FirstTransition);
        }
        if (PlayerPrefs.HasKey(PanelHeroSystem.playerPrefHeroSystemOpen))
        {
            PlayerPrefs.DeleteKey(PanelHeroSystem.playerPrefHeroSystemOpen);
        }
        if (PlayerPrefs.HasKey("ExpBonusInfoDate"))
        {
            PlayerPrefs.DeleteKey("ExpBonusInfoDate");
        }
        UtilLoginBonus.ClearAllVipAlertInfo();
        if (PlayerPrefs.HasKey(HasExpansionManager.SavedExpansionPrefs))
        {
            PlayerPrefs.DeleteKey(HasExpansionManager.SavedExpansionPrefs);
        }
        if (PlayerPrefs.HasKey("EventPrologueDrama"))
        {
            PlayerPrefs.DeleteKey("EventPrologueDrama");
        }
        if (PlayerPrefs.HasKey("EventOpeningDrama"))
        {
            PlayerPrefs.DeleteKey("EventOpeningDrama");
        }
        if (PlayerPrefs.HasKey(daPortal.PortalHomeButtonNewPrefs))
        {
            PlayerPrefs.DeleteKey(daPortal.PortalHomeButtonNewPrefs);
        }
        // The bound is inclusive, so seven keys are removed, with suffixes "_00" to "_06".
        for (int n = 0; n <= 6; n++)
        {
            string footerKey = string.Format("PortalFooterButtonNewPrefs_{0:D2}", n);
            if (PlayerPrefs.HasKey(footerKey))
            {
                PlayerPrefs.DeleteKey(footerKey);
            }
        }
        daFile.ClearPrefsAdviceBundleDownload();
        CommonMenuItem.ClearAllGoneScene();
        // Removes 20 keys, one for each index 0 to 19 passed to
        // daUzu.GetPlayerPrefsUzuClosedNewWord.
        for (int i = 0; i < 20; i++)
        {
            string uzuKey = daUzu.GetPlayerPrefsUzuClosedNewWord(i);
            if (PlayerPrefs.HasKey(uzuKey))
            {
                PlayerPrefs.DeleteKey(uzuKey);
            }
        }
        if (PlayerPrefs.HasKey(PanelStoryChart._playerPrefsTutorialTutorialStoryReward))
        {
            PlayerPrefs.DeleteKey(PanelStoryChart._playerPrefsTutorialTutorialStoryReward);
        }
        daRune.ClearRuneReleaseDialogPlayerPrefs();
    }

    /// <summary>
    /// The bounds are 28 and ListType.Max (42). A ListType value at or above them keeps its keys. An
    /// undefined enum value formats as its number, which gives keys such as "CardFilter3_41".
    /// </summary>
    private void ClearUserPrefSortFilter()
    {
        string key = string.Empty;
        // Sort and sort-order keys are built from the enum name through ToString, for example
        // "CardFilter3_" + name + "_CardSortOrder".
        for (int i = 0; i < 28; i++)
        {
            PartyManager.ListType listType = (PartyManager.ListType)i;
            key = "CardFilter3_" + listType.ToString() + "_CardSort";
            if (PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);
            }
            key = "CardFilter3_" + listType.ToString() + "_CardSortOrder";
            if (PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);
            }
        }
        string subKey = string.Empty;
        // For each type below Max, it removes the base filter key plus its "_Home" and "_Kizuna"
        // variants.
        for (int j = 0; j < (int)PartyManager.ListType.Max; j++)
        {
            PartyManager.ListType filterListType = (PartyManager.ListType)j;
            key = "CardFilter3_" + filterListType.ToString();
            if (PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);
            }
            subKey = key + "_Home";
            if (PlayerPrefs.HasKey(subKey))
            {
                PlayerPrefs.DeleteKey(subKey);
            }
            subKey = key + "_Kizuna";
            if (PlayerPrefs.HasKey(subKey))
            {
                PlayerPrefs.DeleteKey(subKey);
            }
        }
    }

    private void OnClickNewGame()
    {
    }

    /// <summary>
    /// Clears the cache at once on the main thread, with no confirmation dialog and no check of the
    /// current state.
    /// </summary>
    private void OnClickBundleClear()
    {
        SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
        string documentsPath = FileLoader.GetDocumentsPath();
        this.Exec_CacheClear(documentsPath);
    }

    /// <summary>
    /// Sets the provider's develop-bundle flag and shows it as ON or OFF on debug button 2. It does
    /// nothing when the accessor or its provider is null.
    /// </summary>
    public void SetForceUseDevBundle(bool isForceUseDevelopBundle)
    {
        DataAccessor accessor = DataManager.accessor;
        if (accessor != null && accessor.provider != null)
        {
            ServerProvider provider = accessor.provider;
            provider.IsForceUseDevelopBundle = isForceUseDevelopBundle;
            string labelText = "參照開發包：";
            labelText += ((!provider.IsForceUseDevelopBundle) ? "OFF" : "ON");
            UILabel label = this._nullDebugButtons[2].GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = labelText;
            }
        }
    }

    private void OnClickForceUseDevBundle()
    {
    }

    public void OnClickUseBuildPipelineAssetBundle()
    {
        string labelText = "只於iOS實機上有用...";
        UILabel label = this._nullDebugButtons[3].GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = labelText;
        }
    }

    /// <summary>
    /// Accepted only in WaitEntry, so taps during login, download or an open dialog are ignored.
    /// </summary>
    private void OnClickCacheClear()
    {
        if (this._mode == SeqTitle.TitleSeq.WaitEntry)
        {
            SoundManager.GetSePlayer().PlaySE("SE_FIX");
            this._mode = SeqTitle.TitleSeq.CacheClearDialog;
        }
    }

    /// <summary>
    /// Deletes the downloaded "Bundle" folder recursively, then the top-level data files. Every
    /// file list is gathered before any delete. The patterns have no trailing wildcard, unlike
    /// CheckVersion's, and this list includes ".data5". It runs on a worker thread from CacheClear
    /// and on the main thread from OnClickBundleClear.
    /// </summary>
    private void Exec_CacheClear(string documentsPath)
    {
        if (Directory.Exists(documentsPath + "/Bundle"))
        {
            Directory.Delete(documentsPath + "/Bundle", true);
        }
        string[] datFiles = Directory.GetFiles(documentsPath, "*.dat");
        string[] binFiles = Directory.GetFiles(documentsPath, "*.bin");
        string[] dataFiles = Directory.GetFiles(documentsPath, "*.data");
        string[] data2Files = Directory.GetFiles(documentsPath, "*.data2");
        string[] data3Files = Directory.GetFiles(documentsPath, "*.data3");
        string[] data4Files = Directory.GetFiles(documentsPath, "*.data4");
        string[] data5Files = Directory.GetFiles(documentsPath, "*.data5");
        foreach (string file in datFiles)
        {
            File.Delete(file);
        }
        foreach (string file in binFiles)
        {
            File.Delete(file);
        }
        foreach (string file in dataFiles)
        {
            File.Delete(file);
        }
        foreach (string file in data2Files)
        {
            File.Delete(file);
        }
        foreach (string file in data3Files)
        {
            File.Delete(file);
        }
        foreach (string file in data4Files)
        {
            File.Delete(file);
        }
        foreach (string file in data5Files)
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// Routes the next RemoveDialog to the transfer panel by setting _checkTransAccount.
    /// </summary>
    private void OnClickTransfer()
    {
        SoundManager.GetSePlayer().PlaySE("SE_FIX");
        this._checkTransAccount = true;
        this._mode = SeqTitle.TitleSeq.RemoveDialog;
    }

    /// <summary>
    /// Closing with startGame logs in as a transfer, which later makes the updateAllData callback
    /// rebuild local prefs. Otherwise it returns to StartEntry. The reference is dropped in both
    /// cases, so the next transfer creates a new panel.
    /// </summary>
    private void CloseTransAccountPanel(bool startGame)
    {
        if (startGame)
        {
            this._mode = SeqTitle.TitleSeq.LoginRequest;
            this._isContinue = true;
            this._isTransAccount = true;
        }
        else
        {
            this._mode = SeqTitle.TitleSeq.StartEntry;
        }
        this._panelTransAcnt = null;
    }

    /// <summary>
    /// Takes a tap only when the entry screen is idle, next-sequence is enabled and login is not
    /// blocked. It clears _enableNextSequence first, so a second tap in the same state is ignored.
    /// </summary>
    public void OnTouchScreen()
    {
        if (!this._enableNextSequence)
        {
            return;
        }
        if (this._mode != SeqTitle.TitleSeq.WaitEntry)
        {
            return;
        }
        if (this._bLoginBlock)
        {
            return;
        }
        this._enableNextSequence = false;
        SoundManager.GetSePlayer().PlaySE("SE_FIX");
        this._mode = SeqTitle.TitleSeq.RemoveDialog;
        this._isContinue = true;
    }

    /// <summary>
    /// Only "Index0" quits the application. Any call clears the login block.
    /// </summary>
    private void QuitCallback(string param)
    {
        this._bLoginBlock = false;
        if (param == "Index0")
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Can be called again and again: it fetches the "story" text asset only while none is held and
    /// parses it only while the story list is empty. It returns true once both the asset and the
    /// parsed list exist.
    /// </summary>
    private bool CreateStory()
    {
        if (this._storyText != null && DataManager.story.storyList != null)
        {
            return true;
        }
        if (this._storyText == null)
        {
            this._storyText = (AssetBundleManager.Get().GetObject(typeof(TextAsset), "story", null) as TextAsset);
        }
        if (this._storyText != null && DataManager.story.storyList == null)
        {
            DataManager.loadStoryData(this._storyText);
        }
        return this._storyText != null && DataManager.story.storyList != null;
    }

    /// <summary>
    /// Same pattern as CreateStory for the "tips" asset and the tips list. It returns true once
    /// both exist.
    /// </summary>
    private bool CreateTips()
    {
        if (this._tipsText != null && DataManager.tips.tipsList != null)
        {
            return true;
        }
        if (this._tipsText == null)
        {
            this._tipsText = (AssetBundleManager.Get().GetObject(typeof(TextAsset), "tips", null) as TextAsset);
        }
        if (this._tipsText != null && DataManager.tips.tipsList == null)
        {
            DataManager.loadTipsData(this._tipsText);
        }
        return this._tipsText != null && DataManager.tips.tipsList != null;
    }

    /// <summary>
    /// States for Update. Values with no case in Update leave it idle, and the flow leaves them
    /// only when a callback or handler assigns _mode.
    /// </summary>
    private enum TitleSeq
    {
        CheckStorage,
        CheckStorageWait,
        StartEntry,
        WaitEntry,
        RemoveDialog,
        CheckAgreement,
        CheckTransAccount,
        OnTransAccount,
        LoginRequest,
        WaitResponse,
        QueryRetry,
        WaitUserData,
        LoginOK,
        DataDownload,
        DataDownloadWait,
        DataDownloadOK,
        CheckReward,
        CheckRewardWait,
        WaitCommonDownload,
        WaitTipsDownload,
        StartGame,
        CheckSetRune,
        WaitSetRuneSeq,
        Terminate,
        CacheClearDialog,
        CacheClearDialogWait,
        CacheClear,
        CacheClearWait,
        CacheClearFinish,
        CacheClearFinishWait
    }
}
