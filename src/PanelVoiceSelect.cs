/*
 * Builds and runs the voice selection window of the character detail screen. Initialize fills
 * _voiceNameList with voice names keyed by VoiceType, using an empty name to mark a locked voice.
 * It then requests the matching audio clips and lays out one reusable FilterSelItem button per
 * entry. SelectVoice plays the chosen voice through the SE player or, for a locked voice, shows
 * its unlock condition in the prereq panel. Update and StopVoice clean up when playback ends, and
 * BringIn, Dismiss and the tween callbacks open and close both panels by tween direction.
 */
using UnityEngine;
using System.Collections.Generic;
using DORBETOR;

public class PanelVoiceSelect : MonoBehaviour
{
    public UITweener _tween;							// 展開・縮小するモーション

    public UISprite _baseWindow;						// ウィンドウ
    public UITable _itemRoot;							// ボタンの並び順を制御するテーブル
	
    public UITweener _tweenPrereq;						// 条件
    public UILabel _txtPrereqInfo;						// 条件

    // カテゴリ.
    private enum VoiceType
    {
        FirstTime = 0,				// ゲーム開始時
        NormalSkill = 1,			// 必殺技発動時
        DenjuSkill	= 2,			// 伝授必殺発動時
        Favor1		= 3,			// 親愛度会話①
        Favor2		= 4,			// 親愛度会話②
        Vignette1	= 5,			// 親密度会話①
        Vignette2	= 6,			// 親密度会話②
        Vignette3	= 7,			// 親密度会話③
        /// <summary>
        /// Keys from here up hold extra skill voices, one per key in the order they are added: 8,
        /// 9, 10 and so on.
        /// </summary>
        ExtraSkill	= 8,			// その他必殺技はここから
        Max			= 9,
    }
    
    private CharaDetailExtra _panelParent;				// 親パネル（キャラ詳細）
    private List<FilterSelItem> _btnList;				// ボタンアイテム一覧
    private Dictionary<int, string> _voiceNameList;		// ボイス名一覧（キー：ボタンアイテムのインデックス）
    private int _charaId;								// 現在の表示対象キャラID

    private SePlayer.SEPoolCtrl _currentVoice;			// ボイス.
    private FilterSelItem _currentSelItem;				// 現在の選択アイテム
    private string _prereqTxt;							// 条件表示.

    /// <summary>
    /// Button labels indexed by VoiceType; the last entry is the base label for extra skill voices.
    /// </summary>
    private static readonly string[] _btnStr = new string[]{
        "登場", "必殺技①", "傳授必殺", "親愛度①", "親愛度②", "最愛①", "最愛②", "最愛③", "必殺技"
    };
    /// <summary>
    /// Suffixes for extra skill keys: key 8 takes the first, so its label is the extra base label
    /// plus ②; the eight entries cover keys 8 through 15.
    /// </summary>
    private static readonly string[] _numStr = new string[]{
        "②", "③", "④", "⑤", "⑥", "⑦", "⑧", "⑨"
    };


    // ----------------------------------------------- 

    private void Awake()
    {
        _panelParent = null;
        _btnList = new List<FilterSelItem>();
        _voiceNameList = new Dictionary<int, string>();
        _charaId = 0;

        _currentVoice = null;
        _currentSelItem = null;
        _prereqTxt = string.Empty;
    }

    // Update.
    private void Update()
    {
        // Once the tracked voice stops playing, its button is deselected and the voice is
        // released; SelectVoice sets _currentSelItem together with _currentVoice.
        if( _currentVoice != null && _currentVoice.isPlay() != true )
        {
            _currentSelItem.SetSelectState(false);
            StopVoice();
        }
    }

    // 初期化.
    public void Initialize( CharaDetailExtra parent, int charaId )
    {
        // The parent is updated even when the existing list is kept.
        _panelParent = parent;

        // すでに同じキャラのリストを作成してるなら処理をスキップする.
        if( charaId == _charaId )
        {
            // The same character as last time keeps its buttons and voices as built; an id of 0
            // equals the starting value, so it also returns here on first use.
            return;
        }
        _charaId = charaId;
        _voiceNameList.Clear();
        _prereqTxt = string.Empty;
        _tweenPrereq.cachedGameObject.SetActive(false);

        // With no character data the list stays empty and the buttons from before are left
        // untouched.
        charaParameter charaData = DataManager.chara.get(charaId);
        if (charaData == null)
        {
            return;
        }

        // ボイスリスト作成
        InitVoiceList(charaData);

        // ボイスロード.
        LoadVoices();

        // ウィンドウを有効にする.
        _tween.cachedGameObject.SetActive(true);
        _tween.transform.localScale = Vector3.one;

        // ボタンを有効にする
        GameObject loadedPrefab = null;
        GameObject newObj = null;
        FilterSelItem filterItem = null;

        int btnNum = _btnList.Count;
        int idx = 0;
        int pri = 0;
        bool bHasVoice = true;
        foreach( var voice in _voiceNameList )
        {
            // Buttons are reused by position, and new ones are made only when the list is longer;
            // the prefab is loaded at most once per call.
            if( idx < btnNum )
            {
                filterItem = _btnList[idx];
                filterItem.Hide(false);
            }
            else
            {
                if( loadedPrefab == null )
                {
                    loadedPrefab = Resources.Load( "2D/Prefab/Party/Ver3/FilterSelectItem" ) as GameObject;
                }
                newObj = NGUITools.AddChild(_itemRoot.cachedGameObject, loadedPrefab);
                
                filterItem = newObj.GetComponent<FilterSelItem>();
                _btnList.Add( filterItem );
            }
            bHasVoice = true;

            // 優先表示順を決定する.
            if( voice.Key == (int)VoiceType.FirstTime )
            {
                // ゲームスタート時の「登場」ボイス.
                pri = 0;
            }
            else if( voice.Key == (int)VoiceType.NormalSkill || voice.Key >= (int)VoiceType.ExtraSkill )
            {
                // 通常発動必殺 or その他必殺.
                pri = 10;
            }
            else if( voice.Key == (int)VoiceType.DenjuSkill )
            {
                // 伝授必殺.
                pri = 20;
            }
            else
            {
                // 親愛度 & 親密度.
                pri = 30;
            }
            // The name begins with a two-digit priority and then the key: the second extra skill
            // voice, key 9, gets priority 10 and the name 10_VoiceSelectItem_09.
            filterItem.name = string.Format( "{0:D2}_VoiceSelectItem_{1:D2}", pri, voice.Key);

            string btnStr = string.Empty;
            // An empty name means a locked voice, which gets a locked label and sets bHasVoice to
            // false.
            if( voice.Value.Length == 0 )
            {
				btnStr = "未開放";
                bHasVoice = false;
            }
            else
            {
                // キーの値によってボタン情報を変える
                if( voice.Key >= (int)VoiceType.ExtraSkill )
                {
                    // An extra key picks its suffix by its offset from ExtraSkill, so key 10 uses
                    // index 2.
                    int num = voice.Key - (int)VoiceType.ExtraSkill;
                    btnStr = _btnStr[(int)VoiceType.ExtraSkill] + _numStr[num];
                }
                else
                {
                    btnStr = _btnStr[voice.Key];
                }
            }
            filterItem.InitializeItem( voice.Key, false, btnStr, 160.0f );
            filterItem.SetButtonMode();
            filterItem.SetParentObj(gameObject, "SelectVoice");

            // Voiced buttons call DisableSE(true); locked ones call DisableSE(false) and show the
            // Com_Button02_Normal04 sprite both when active and when selected.
            if( bHasVoice )
            {
                filterItem.DisableSE(true);
            }
            else
            {
                filterItem.DisableSE(false);
                filterItem.SetButtonSpriteName( FilterSelItem.ButtonType.Active, "Com_Button02_Normal04");
                filterItem.SetButtonSpriteName( FilterSelItem.ButtonType.BtnModeSelected, "Com_Button02_Normal04");
            }
            idx++;
        }

        // 外されたボタンを隠す.
        for( int i = idx; i < btnNum; ++i )
        {
            // Buttons left over from a character with more voices are hidden, not destroyed.
            _btnList[i].Hide(true);
        }

        // Reposition lays the table out before AdjustWindowSize measures its bounds.
        _itemRoot.Reposition();
        AdjustWindowSize();
    }

    // ボイスリストを作成.
    private void InitVoiceList( charaParameter chara )
    {
        int charaId = chara.cid;
        // Keys are added in this order: first voice, normal skill, extra skills, denju, favor and
        // vignette. Dictionary.Add throws on a repeated key, so each fixed key is added only once,
        // and Initialize clears the list beforehand.
        _voiceNameList.Add((int)VoiceType.FirstTime, chara.FirstVoice);
        _voiceNameList.Add((int)VoiceType.NormalSkill, chara.SkillVoice);

        List<int> voiceList = _panelParent.GetSkillVoiceList();
        int extraSkillIdx = (int)VoiceType.ExtraSkill;
        string extraVoiceName = string.Empty;
        int addIdx = 0;
        for( int i = 0; i < voiceList.Count; ++i )
        {
            // Extra names combine the character id padded to five digits with the skill voice id;
            // id 12 with voice 3 gives VOICE_00012_3.
            extraVoiceName = string.Format("VOICE_{0:D5}_{1}", charaId, voiceList[i]);
            // Names already present are skipped, and addIdx grows only on an add, so extra keys
            // stay contiguous from 8.
            if( !_voiceNameList.ContainsValue(extraVoiceName) )
            {
                _voiceNameList.Add( extraSkillIdx + addIdx, extraVoiceName );
                addIdx++;
            }
        }

        string denjuVoice = chara.DenjuVoice;
        if( denjuVoice != null && denjuVoice.Length > 0 )
        {
            _voiceNameList.Add((int)VoiceType.DenjuSkill, denjuVoice);
        }

        // 親愛度.
        if( !_panelParent.IsHelper() )
        {
            // Favor and vignette voices are listed only for non-helper characters. Each one
            // present in the data is added with its name once the favor level reaches its
            // threshold, or with an empty string, shown as locked, below it.
            int favorLv = DataManager.charaFavorLv.getCharaFavorLv(charaId);

            string voice1 = chara.Beloved1Voice;
            string voice2 = chara.Beloved2Voice;
            if( voice1 != null && voice1.Length > 0 )
            {
                if( favorLv >= 1 )
                {
                    _voiceNameList.Add((int)VoiceType.Favor1, voice1);
                }
                else
                {
                    _voiceNameList.Add((int)VoiceType.Favor1, string.Empty);
                }
            }
            if( voice2 != null && voice2.Length > 0 )
            {
                if( favorLv >= daCharaFavorLv.DENJU_LEVEL )
                {
                    _voiceNameList.Add((int)VoiceType.Favor2, voice2);
                }
                else
                {
                    _voiceNameList.Add((int)VoiceType.Favor2, string.Empty);
                }
            }

            // Vignette voices need a positive v_voice and motion data for the character's
            // vmotionid.
            if( chara.v_voice > 0 )
            {
                VignetteMotionData vMotion = DataManager.vignette.masterData.GetVignetteMotionData(chara.vmotionid);
                string voice = string.Empty;
                if( vMotion != null )
                {
                    voice = vMotion.GetHomeVoice(VignetteMotionData.HomeMotionType.Favor_01, charaId);
                    if( voice.Length > 0 )
                    {
                        if( favorLv >= daCharaFavorLv.VIGNETTE_LV1 )
                        {
                            _voiceNameList.Add((int)VoiceType.Vignette1, voice);
                        }
                        else
                        {
                            _voiceNameList.Add((int)VoiceType.Vignette1, string.Empty);
                        }
                    }
                    
                    voice = vMotion.GetHomeVoice(VignetteMotionData.HomeMotionType.Favor_02, charaId);
                    if( voice.Length > 0 )
                    {
                        if( favorLv >= daCharaFavorLv.VIGNETTE_LV2 )
                        {
                            _voiceNameList.Add((int)VoiceType.Vignette2, voice);
                        }
                        else
                        {
                            _voiceNameList.Add((int)VoiceType.Vignette2, string.Empty);
                        }
                    }
                    
                    voice = vMotion.GetHomeVoice(VignetteMotionData.HomeMotionType.Favor_03, charaId);
                    if( voice.Length > 0 )
                    {
                        if( favorLv >= daCharaFavorLv.VIGNETTE_LV3 )
                        {
                            _voiceNameList.Add((int)VoiceType.Vignette3, voice);
                        }
                        else
                        {
                            _voiceNameList.Add((int)VoiceType.Vignette3, string.Empty);
                        }
                    }
                }
            }
        }
    }

    private void LoadVoices()
    {
        AssetBundleManager assetBundleManager = AssetBundleManager.Get();
        foreach( var voice in _voiceNameList )
        {
            // Locked voices have empty names and are not requested.
            if( voice.Value.Length > 0 )
            {
                assetBundleManager.LoadRequest(typeof(AudioClip), "Bundle/Voice", voice.Value);
            }
        }
    }

    /// <summary>
    /// Besides stopping and releasing the current voice, this deselects every button. If the
    /// condition panel is open or opening, it is played backwards and its text is cleared, so
    /// OnFinishTweenPrereqInfo hides it when the reverse ends.
    /// </summary>
    public void StopVoice()
    {
        if( _currentVoice != null )
        {
            _currentVoice.Stop();
            _currentVoice.ReqDestroy();
            _currentVoice = null;
        }
        _currentSelItem = null;

        if( _btnList != null )
        {
            for( int i = 0; i < _btnList.Count; ++i )
            {
                _btnList[i].SetSelectState(false);
            }
        }

        if( _tweenPrereq.cachedGameObject.activeSelf && _tweenPrereq.direction == AnimationOrTween.Direction.Forward )
        {
            _tweenPrereq.Play(false);
            _prereqTxt = string.Empty;
        }
    }

    // Param画面→ボイス選択用ボタンに切り替え.
    public void BringIn()
    {
        // Does nothing until at least one button has been built.
        if( _btnList.Count == 0 )
        {
            return;
        }

        _tween.cachedGameObject.SetActive(true);
        _tween.Play(true);

        _tweenPrereq.cachedGameObject.SetActive(false);

        _currentSelItem = null;
    }

    // ボイス再生ボタンをしまってステータス画面に戻る.
    public void Dismiss()
    {
        StopVoice();

        // モーション再生.
        _tween.Play(false);
    }

    // ウィンドウが開かれているか.
    public bool IsWindowOpen()
    {
        // True as soon as an opening play has started, not only once it has finished.
        return (_tween.direction == AnimationOrTween.Direction.Forward);
    }

    // ボイスが再生中か.
    public bool IsVoicePlaying()
    {
        if( _currentVoice == null )
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Stops any skill voice on the parent and the current voice first, then looks up the button's
    /// key in _voiceNameList.
    /// </summary>
    public void SelectVoice( FilterSelItem btnItem )
    {
        // スキル発動ボイスが再生中の場合は停止させる.
        _panelParent.StopSkillVoice();

        // 他のボイスが再生されていた場合は止める.
        StopVoice();

        // インデックスを取得する.
        int idx = btnItem.GetIdx();

        // 対応したボイスを再生する.
        string fileName = _voiceNameList[idx];
        if( fileName.Length > 0 )
        {
            _currentVoice = SoundManager.GetSePlayer().PlayVoice( fileName, Vector3.zero );
            if( _currentVoice != null )
            {
                // Auto destroy is turned off here; StopVoice later calls Stop and ReqDestroy on
                // this control.
                _currentVoice.AutoDestroy(false);
            }

            // カード選択モードの選択状態にする.
            btnItem.SetSelectState(true);

            _prereqTxt = string.Empty;
        }
        else
        {
            // お預かりボイスはボイスがない場合にタップすると開放条件を表示する.
            string txt = "條件：";
            // The condition names the favor level each locked voice needs, using the same
            // thresholds as InitVoiceList.
            if( idx == (int)VoiceType.Favor1 )
            {
                txt += "親愛度Lv1開放";
            }
            else if( idx == (int)VoiceType.Favor2 )
            {
                txt += "親愛度Lv" + daCharaFavorLv.DENJU_LEVEL + "開放";
            }
            else if( idx == (int)VoiceType.Vignette1 )
            {
                txt += "親愛度Lv" + daCharaFavorLv.VIGNETTE_LV1 + "開放";
            }
            else if( idx == (int)VoiceType.Vignette2 )
            {
                txt += "親愛度Lv" + daCharaFavorLv.VIGNETTE_LV2 + "開放";
            }
            else if( idx == (int)VoiceType.Vignette3 )
            {
                txt += "親愛度Lv" + daCharaFavorLv.VIGNETTE_LV3 + "開放";
            }
            _prereqTxt = txt;

            // If StopVoice has just started reversing the panel, it is still active and is not
            // restarted here; when the reverse ends, OnFinishTweenPrereqInfo finds the new
            // _prereqTxt and plays the panel forward with it.
            if( _tweenPrereq.cachedGameObject.activeSelf != true )
            {
                _txtPrereqInfo.text = _prereqTxt;
                _tweenPrereq.cachedGameObject.SetActive(true);
                _tweenPrereq.ResetForward(true);
                _tweenPrereq.Play(true);
            }
        }

        _currentSelItem = btnItem;
    }

    public void OnFinishTween()
    {
        // A finished close deactivates the window, and a finished open lays the buttons out again.
        if( _tween.direction != AnimationOrTween.Direction.Forward )
        {
            _tween.cachedGameObject.SetActive(false);
        }
        else
        {
            _itemRoot.Reposition();
        }
    }

    public void OnFinishTweenPrereqInfo()
    {
        if( _tweenPrereq.direction != AnimationOrTween.Direction.Forward )
        {
            // After a close, pending text stored by SelectVoice reopens the panel with that text;
            // otherwise the panel is deactivated.
            if( _prereqTxt.Length > 0 )
            {
                _txtPrereqInfo.text = _prereqTxt;
                _tweenPrereq.Play(true);
            }
            else
            {
                _tweenPrereq.cachedGameObject.SetActive(false);
            }
        }
    }

    // ウィンドウのサイズを調整する（テーブルの子供の個数による）.
    private void AdjustWindowSize()
    {
        Bounds baseBounds = NGUIMath.CalculateRelativeWidgetBounds(_itemRoot.cachedTransform);
        // Bounds 220 high give 290; bounds 80 high give 150, which is raised to the 170 minimum.
        int newHeight = (int)(baseBounds.size.y) + 70;	// ボタンの高さ＋ちょっとだけ下の隙間＋ウィンドウの枠分.
        if( newHeight < 170 )
        {
            newHeight = 170;
        }
        _baseWindow.height = newHeight;

        Vector3 setPos = _tweenPrereq.transform.localPosition;
        // Places the condition panel at minus (height minus 30), so a 290 window puts it at -260.
        setPos.y = (-1.0f) * (newHeight-30);
        _tweenPrereq.transform.localPosition = setPos;
    }
}
