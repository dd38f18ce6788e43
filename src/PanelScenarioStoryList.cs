/*
 * Drives the scenario story list screen. It keeps one lazily built category panel per scenario
 * type under _nullScenariosPanels and shows only the current one. Update runs a small state
 * machine for page flips, the quest clear and complete effects, and drama playback. Public entry
 * points such as InitScenario, SetQuestClearEffect, ChangeScenario and the Play*Drama methods set
 * up the work and choose an EffectState. Update then polls PanelBook, the effect animations or
 * PanelDrama each frame and moves the state on, with Done and Max meaning idle.
 */
using UnityEngine;
using DORBETOR;

public class PanelScenarioStoryList : MonoBehaviour
{
    public GameObject _nullLeftPage;
    public GameObject _nullRightPage;
    public UIGrid _nullChapterList;
    public UILabel _titleTxt;
    public GameObject _nullScenariosPanels;
    public GameObject _nullEventPlayer;
    public GameObject _nullCharaInfoPanel;
    public GameObject _nullClearEffect;
    public UISprite _categoryType;

    /// <summary>
    /// Prefab names under 2D/Prefab/Scenario/, picked by the ScenarioType value cast to int; the
    /// last two entries load the same prefab for two categories.
    /// </summary>
    private static readonly string[] _prefabName =
    {
		"PanelMainStory",
		"PanelTrajectoryStory",
		"PanelSideStory",
		"PanelChronicle",
        "PanelCampaign",
        "PanelCharacter",
        "PanelEventQuest",
        "PanelCollaborationQuest",
        "PanelCollaboStory",
        "PanelFreeQuest",
        "PanelFreeQuest"
    };

    /// <summary>
    /// Steps kept in _effectState; Update acts on FlipPage, PageFadeOut, Effect_Clear,
    /// Effect_Complete and PlayingDrama, while IsEffectPlaying treats Done and Max as idle.
    /// </summary>
    private enum EffectState
    {
        PageFadeIn,                 // ページのフェードイン中.
        FlipPage,                   // ページめくり中.
        PageFadeOut,                // ページのフェードアウト中.
        Menu_Current,				// クエスト解放中
        Effect_Clear,				// クリアエフェクト
        Menu_Next,					// クエスト解放先のアニメーション
        Effect_Complete,			// コンプリートエフェクト
        PlayingDrama,               // ドラマを再生中.
        Done,                       // シーンの切り替え演出終わり.
        Max,
    }

    private UnityEngine.Camera _uiCamera;
    private SeqOption _seqOption;
    private PanelBook _panelBook;
    /// <summary>
    /// One slot per scenario type, filled on first use by SetScenarioPanel and reused after that.
    /// </summary>
    private PanelScenarioBase[] _scenarioPanels;
    private PanelScenario.ScenarioType _type;
    /// <summary>
    /// Type shown before the last ChangeScenario; FlipPage compares it with _type to decide whether
    /// another panel must be shown.
    /// </summary>
    private PanelScenario.ScenarioType _lastType;
    private PanelDrama _dramaPanel;
    private CharaInfo _panelCharaInfo;
    private GameObject _clearEffect = null;
    private Animation _clearEffectAnim = null;
    private GameObject _compEffect = null;
    private Animation _compEffectAnim = null;
    private EffectState _effectState;
    private bool _showCategory;
    /// <summary>
    /// Seconds still to wait after the complete animation stops; SetCompleteEffect sets it to 1.0.
    /// </summary>
    private float _counter;
    private GameObject _root3D;

    private void Awake()
    {
        // The screen stays hidden until InitScenario or SetQuestClearEffect activates it.
        gameObject.SetActive(false);

        _uiCamera = null;
        _seqOption = null;
        _panelBook = null;

        _scenarioPanels = new PanelScenarioBase[12];
        for( int i = 0; i < _scenarioPanels.Length; ++i )
        {
            _scenarioPanels[i] = null;
        }

        _type = PanelScenario.ScenarioType.Max;
        _lastType = PanelScenario.ScenarioType.Max;
        _dramaPanel = null;
        _panelCharaInfo = null;
        _clearEffect = null;
        _clearEffectAnim = null;
        _compEffect = null;
        _compEffectAnim = null;
        _showCategory = false;

        _counter = 0;
    }

    private void Update()
    {
        switch( _effectState )
        {
            case EffectState.FlipPage:
            {
                // ページをフリップ中.
                PanelPageEffect.PageSide side = _panelBook.GetCurrentPageFlipSide();
                // Waits until both the fade on the flipping side and the flip itself have
                // finished, so the panel swap below falls between the fade-in started by
                // ChangeScenario and the fade-out started here.
                if( _panelBook.IsFadeDone(side) && _panelBook.IsFlipDone() )
                {
                    // Equal types mean ChangeScenario was called with the current category, so the
                    // existing panel stays.
                    if( _lastType != _type )
                    {
                        // 新しいパネルを出す.
                        SetScenarioPanel();
                    }

                    _panelBook.StartPageFadeOut( 0.3f, 0.0f, 0.0f );
                    _effectState = EffectState.PageFadeOut;
                }
            }
            break;

            case EffectState.PageFadeOut:
            {
                // ページを再表示してのフェードイン
                PanelPageEffect.PageSide side = _panelBook.GetCurrentPageFlipSide();
                if( _panelBook.IsFadeDone(side) )
                {
                    _seqOption.EnableBackButton(true);

                    _effectState = EffectState.Done;
                }
            }
            break;

			// No polling here; OnEndCurrentEffect moves the state on to Effect_Clear.
			case EffectState.Menu_Current:
            {
                //クエストクリアエフェクト終了待ち
            }
			break;

			// Waits for the clear logo animation started in OnEndCurrentEffect to stop, then hides
			// the logo and chooses the next state.
			case EffectState.Effect_Clear:
			{
				//クリアエフェクト終了待ち.
				if( _clearEffectAnim != null && !_clearEffectAnim.isPlaying )
				{
					_clearEffect.SetActive(false);

					//Result クエスト解放フラグ
					bool resQuestComplete = false;

					//リザルトでクエスト解放フラグがたった
					if (resQuestComplete)
					{
						//クエスト解放
						_effectState = EffectState.Menu_Next;
					}
					else
					{
						// ページのカラーを設定.
						SetPageType(true);
						
						//クリアエフェクトのサブルーチンを呼び出す
						SetCompleteEffect();
		
						//コンプリートエフェクト
						_effectState = EffectState.Effect_Complete;
					}
				}
			}
			break;

			case EffectState.Menu_Next:
            {
                //クエスト解放演出待ち
            }
			break;

			case EffectState.Effect_Complete:
			{
				//コンプリートエフェクト終了待ち
				if( _compEffectAnim != null && !_compEffectAnim.isPlaying )
				{
					//カウンターを使って、数字の更新を待つ
					if (_counter > 0)
					{
						// Counts down the one-second hold set by SetCompleteEffect; at 60 frames
						// per second deltaTime is about 0.017, so this takes roughly 60 frames.
						_counter -= Time.deltaTime;
					}
					else
					{
						// The hold is over: the effect is hidden, the sequence is marked done, and
						// ExitSequence resets every panel and leaves for the Map sequence.
						_compEffect.SetActive(false);
					
						//エフェクト再生終了
						_effectState = EffectState.Done;

                        // 終了処理.
                        ExitSequence();
                    }
				}
			}
			break;

			case EffectState.PlayingDrama:
            {
                if( _dramaPanel != null && _dramaPanel.IsDramaDone() )
                {
                    // Set before the transition starts, so later frames do not start it again
                    // while the fade runs.
                    _effectState = EffectState.Done;
                    SequenceManager.StartTransition( TransitionType.Fade, () =>
                        {
                            SoundManager.GetBgmPlayer().Play("BGM_MENU");

                            // Reverses the hiding done in PlayDrama: the character info panel
                            // comes back with the side cover, or otherwise the scenario panels and
                            // the back button return.
                            if( _type == PanelScenario.ScenarioType.Character && _panelCharaInfo != null )
                            {
                                _panelCharaInfo.Hide(false);
                                _seqOption.SetSideCover(true);
                            }
                            else
                            {
                                _nullScenariosPanels.SetActive(true);
                                _seqOption.HideBackButton(false);
                                _seqOption.EnableBackButton(true);
                            }
                            _dramaPanel.ExitEvent();
                            _dramaPanel.gameObject.SetActive(false);
                        }
                    );
                }
            }
            break;
        }
    }

    // メインウィンドウの初期化.
    public void InitScenario( UnityEngine.Camera uiCam, SeqOption seqOption, PanelBook panelBook, PanelScenario.ScenarioType type, GameObject root3D )
    {
        gameObject.SetActive(true);

        // Only this method stores the UI camera and 3D root that SetCharaInfo later passes to
        // CharaInfo; SetQuestClearEffect leaves them as they were.
        _uiCamera = uiCam;
        _seqOption = seqOption;
        _panelBook = panelBook;
        _root3D = root3D;

		gameObject.SetActive(true);

        _type = type;
		SetScenarioPanel();
		
		// Max marks the screen idle, so IsEffectPlaying reports false.
		_effectState = EffectState.Max;
    }

    // クエスト演出終了後の初期化をする.
    public void SetQuestClearEffect( PanelScenario.ScenarioType type, SeqOption seqOption, PanelBook panelBook )
    {
        _seqOption = seqOption;
        _panelBook = panelBook;

		gameObject.SetActive(true);

        //クエストクリアエフェクト
        _nullClearEffect.SetActive(true);

        // Adds the clear logo as a child of _nullClearEffect and takes the first Animation found
        // among its children, inactive ones included; the logo stays hidden until
        // OnEndCurrentEffect plays it.
        _clearEffect = NGUITools.AddChild(_nullClearEffect, Resources.Load("2D/Prefab/Common/Clear_Logo") as GameObject);
        Animation[] anim = _clearEffect.GetComponentsInChildren<Animation>(true);
        _clearEffectAnim = anim[0];
        _clearEffect.SetActive(false);

        _type = type;
        SetScenarioPanel();
        // The left pages and scroll bar stay hidden until StartClearEffect runs the panel's
        // current-quest effect.
        _scenarioPanels[(int)_type].HideScrollBar();
        _scenarioPanels[(int)_type].HideLeftPages(true);

        _effectState = EffectState.Max;
    }

    /// <summary>
    /// Needs SetQuestClearEffect first, because it uses the panel built there; shows the left pages
    /// again and starts that panel's current-quest effect.
    /// </summary>
    public void StartClearEffect()
    {
        _scenarioPanels[(int)_type].HideLeftPages(false);
        _scenarioPanels[(int)_type].SetCurrentEffect();
        _effectState = EffectState.Menu_Current;
    }

    /// <summary>
    /// Hiding also hides the scroll bar and the category page; showing brings the category page
    /// back only if the last SetCategory left it active.
    /// </summary>
    public void HideLeftPages( bool hide )
    {
        _scenarioPanels[(int)_type].HideLeftPages(hide);

        if( hide )
        {
            _scenarioPanels[(int)_type].HideScrollBar();
            _nullLeftPage.SetActive(false);
        }
        else
        {
            if( _showCategory )
            {
                _nullLeftPage.SetActive(true);
            }
        }
    }

    // カテゴリの選択内容をセット.
    public void SetCategory( PanelScenario.ScenarioType type )
    {
        SetCategory( type, string.Empty );
    }
    /// <summary>
    /// Sets the left category page and title for a type, then records in _showCategory whether the
    /// page ended up active, which HideLeftPages uses when pages are shown again.
    /// </summary>
    public void SetCategory( PanelScenario.ScenarioType type, string title )
    {
        switch( type )
        {
            case PanelScenario.ScenarioType.Campaign:
            {
                _nullLeftPage.SetActive(true);
                _titleTxt.cachedGameObject.SetActive(false);
			}
            break;

			case PanelScenario.ScenarioType.Character:
            {
                // 表示しない.
			}
            break;
			
			// These types change only the title text and leave the left page's active state as it
			// was.
			case PanelScenario.ScenarioType.TrajectoryStory:
			case PanelScenario.ScenarioType.Chronicle:
            case PanelScenario.ScenarioType.MopUp:
            case PanelScenario.ScenarioType.Event:
            case PanelScenario.ScenarioType.Collaboration:
            case PanelScenario.ScenarioType.Free:
            {
                // お題の名前を入れてほしい.
                if( title.Length > 0 )
                {
                    _titleTxt.text = title;
                }
                else
                {
			        // An empty title falls back to a fixed label.
			        _titleTxt.text = "任務";
				}
			}
            break;

            default:
            {
                _nullLeftPage.SetActive(false);
            }
            break;
        }

        _showCategory = _nullLeftPage.activeSelf;
    }

    public void HideCategory()
    {
        _nullLeftPage.SetActive(false);
    }

    // カテゴリの変更.
    // 特殊なものはカテゴリを変更することも可能.
    public void ChangeScenario( PanelScenario.ScenarioType type )
    {
        float fadeInMenu = 0.0f;
        float fadeInPage = 0.0f;
        PanelPageEffect.PageSide flipSide = PanelPageEffect.PageSide.LeftSide;
        PanelBook.BookPageType pageType = _panelBook.GetCurrentPageType();

        // In quest selection the right side flips and 0.3 goes to the menu argument of
        // StartPageFadeIn; otherwise the left side flips and 0.3 goes to the page argument.
        if( _scenarioPanels[(int)_type].GetMenuType() == PanelScenarioBase.MenuType.SelectQuest )
        {
            flipSide = PanelPageEffect.PageSide.RightSide;
            fadeInMenu = 0.3f;
        }
        else
        {
            fadeInPage = 0.3f;
        }

        _panelBook.FlipPage( flipSide, pageType, 0.2f );

        // The old type is kept so FlipPage can tell whether a different panel must be set once the
        // flip ends.
        _lastType = _type;
        _type = type;
        _panelBook.StartPageFadeIn( 0.2f, fadeInMenu, fadeInPage );

        _seqOption.EnableBackButton(false);

        // From here Update takes over, going from FlipPage to PageFadeOut and then to Done.
        _effectState = EffectState.FlipPage;
    }

    // ドラマ再生.
    public void PlayNewComerDrama( int questID )
    {
        PlayDrama( questID, true );
    }
    public void PlayQuestDrama( int questID )
    {
        PlayDrama( questID, false );
    }

    /// <summary>
    /// Shared by PlayNewComerDrama and PlayQuestDrama, which differ only in the flag passed to
    /// PanelDrama.
    /// </summary>
    private void PlayDrama( int questID, bool isNewComer )
    {
        _seqOption.EnableBackButton(false);
        SoundManager.GetBgmPlayer().FadeOut(0.3f);

        // The work runs in the transition callback, so _effectState becomes PlayingDrama only
        // after that callback has run.
        SequenceManager.StartTransition( TransitionType.FadeWait, () =>
            {
                if( _type == PanelScenario.ScenarioType.Character && _panelCharaInfo != null )
                {
                    _panelCharaInfo.Hide(true);
                    _seqOption.SetSideCover(false);
                }
                else
                {
                    _nullScenariosPanels.SetActive(false);
                }
                _seqOption.HideBackButton(true);

                // The drama viewer is built once, kept inactive, and reused by every later drama.
                if( _dramaPanel == null )
                {
                    GameObject tmp = NGUITools.AddChild( _nullEventPlayer, Resources.Load( "2D/Prefab/Scenario/PanelDramaViewer" ) as GameObject );
                    _dramaPanel = tmp.GetComponent<PanelDrama>();
                    _dramaPanel.gameObject.SetActive(false);
                }
                _dramaPanel.PlayQuestDrama( questID, isNewComer );

                _effectState = EffectState.PlayingDrama;
            }
        );
    }
    /// <summary>
    /// Follows the same flow as PlayDrama but plays an event drama by id and mode.
    /// </summary>
    public void PlayEventDrama( int eventID, int mode )
    {
        _seqOption.EnableBackButton(false);
        SoundManager.GetBgmPlayer().FadeOut(0.3f);

        SequenceManager.StartTransition( TransitionType.FadeWait, () =>
            {
                if( _type == PanelScenario.ScenarioType.Character && _panelCharaInfo != null )
                {
                    _panelCharaInfo.Hide(true);
                    _seqOption.SetSideCover(false);
                }
                else
                {
                    _nullScenariosPanels.SetActive(false);
                }
                _seqOption.HideBackButton(true);

                if( _dramaPanel == null )
                {
                    GameObject tmp = NGUITools.AddChild( _nullEventPlayer, Resources.Load( "2D/Prefab/Scenario/PanelDramaViewer" ) as GameObject );
                    _dramaPanel = tmp.GetComponent<PanelDrama>();
                    _dramaPanel.gameObject.SetActive(false);
                }
                _dramaPanel.PlayEventDrama( eventID, mode );

                _effectState = EffectState.PlayingDrama;
            }
        );
    }

    // インフォパネル.
    public void SetCharaInfo( CardInfo info )
    {
        // The character info prefab is built once; its CharaInfo sits on a child named
        // Panel_CharaInfo and is initialized with the camera and 3D root stored by InitScenario.
        if( _panelCharaInfo == null )
        {
            GameObject tmpObj = NGUITools.AddChild( _nullCharaInfoPanel, Resources.Load( "2D/Prefab/Party/Ver3/Panel_CharaInfo" ) as GameObject );
            Transform tmpInfo = tmpObj.transform.Find("Panel_CharaInfo");
            _panelCharaInfo = tmpInfo.GetComponent<CharaInfo>();

            _panelCharaInfo.Initialize( _uiCamera, gameObject, CharaInfo.SideMenuType.Scenario, _root3D, null );
        }

        _seqOption.EnableBackButton(false);
        // Transition.
        SequenceManager.StartTransition( TransitionType.Fade, () =>
            {
                _nullScenariosPanels.SetActive(false);
                _panelCharaInfo.Show(info);
                _seqOption.SetSideCover(true);
                _seqOption.HideBackButton(true);
            }
        );
    }

    /// <summary>
    /// Only Done and Max count as idle; every other state reports true, including waits that have
    /// no Update work.
    /// </summary>
    public bool IsEffectPlaying()
    {
        if( _effectState == EffectState.Done )
        {
            return false;
        }
        if( _effectState == EffectState.Max )
        {
            return false;
        }
        return true;
    }

    // The category's panel: made the first time, then shown alone, from its chapters.
    private void SetScenarioPanel()
    {
        if( _scenarioPanels[(int)_type] == null )
        {
            // Loads 2D/Prefab/Scenario/ plus the type's prefab name, then initializes the new
            // panel with this screen and the type.
            GameObject go = NGUITools.AddChild( _nullScenariosPanels, Resources.Load( "2D/Prefab/Scenario/" + _prefabName[(int)_type] ) as GameObject );
            _scenarioPanels[(int)_type] = go.GetComponent<PanelScenarioBase>();
            _scenarioPanels[(int)_type].Initialize( this, _type );
        }
        for( int i = 0; i < _scenarioPanels.Length; ++i )
        {
            if( _scenarioPanels[i] != null )
            {
                _scenarioPanels[i].gameObject.SetActive( i == (int)_type );
            }
        }
        _scenarioPanels[(int)_type].ResetPanel();
        // Syncs _lastType, so a following FlipPage sees no pending change.
        _lastType = _type;
    }

    // The category panel's current-quest effect has ended: the clear logo plays.
    private void OnEndCurrentEffect()
    {
        _clearEffect.SetActive(true);
        _clearEffectAnim.Play();
        _effectState = EffectState.Effect_Clear;
    }
    
    private void SetCompleteEffect()
    {
        // Unlike the clear logo, the Animation here is taken from the effect's root object.
        _compEffect = NGUITools.AddChild(_nullClearEffect, Resources.Load("2D/Prefab/Scenario/Scenario_Comp") as GameObject);
        _compEffectAnim = _compEffect.gameObject.GetComponent<Animation>();
        _compEffectAnim.Play();

        // Starts the one-second hold that Effect_Complete counts down after the animation stops.
        _counter = 1.0f;
    }
    
    /// <summary>
    /// True gives white pages and false gives dark ones; the clear-effect path calls it with true.
    /// </summary>
    public void SetPageType( bool clear )
    {
        if( clear )
        {
			// 白ページ.
            _panelBook.SetPageType( PanelBook.BookPageType.White );
        }
        else
        {
			// 暗いページ.
            _panelBook.SetPageType( PanelBook.BookPageType.Dark );
        }
    }

    /// <summary>
    /// GetMenuType and Back act on the current type's panel, so that panel must first be built by
    /// InitScenario or SetQuestClearEffect.
    /// </summary>
    public PanelScenarioBase.MenuType GetMenuType()
    {
        return _scenarioPanels[(int)_type].GetMenuType();
    }

	/// <summary>
	/// Resets every panel built so far, whether current or not.
	/// </summary>
	public void ResetPanels()
	{
        for( int i = 0; i < _scenarioPanels.Length; ++i )
        {
            if( _scenarioPanels[i] != null )
            {
                _scenarioPanels[i].ResetPanel();
            }
        }
	}

    // 戻る.
    public void Back()
    {
        _scenarioPanels[(int)_type].Back();
    }

    // パネル内の動画再生が終わった際のCB.
    private void OnClickExit()
    {
        // Brings back the scenario panels and an active back button, and removes the side cover.
        _nullScenariosPanels.SetActive(true);
        _seqOption.SetSideCover(false);
        _seqOption.HideBackButton(false);
        _seqOption.EnableBackButton(true);
    }

    private void OnClickMap()
    {
        ExitSequence();
    }

    public void OnClickGo()
    {
        ExitSequence();
    }

    /// <summary>
    /// Both exit buttons and the end of the complete effect come here; all panels are reset before
    /// the switch to the Map sequence.
    /// </summary>
    private void ExitSequence()
    {
        ResetPanels();

        SequenceManager.ChangeSequence("Map");
    }
}
