/*
 * A panel that shows the player's link ID and takes a new password, entered twice, of 6 to 12
 * ASCII letters or digits. Start uses the account data already held or fetches it first; while the
 * fetch is pending, _onLoad keeps Update idle. SetFirstPassword validates the first entry and
 * unlocks the second field, and SetSecondPassword compares the two entries and sets _updateBtn,
 * which lets Update enable the decide button. Decide re-reads both fields and sends the password.
 * On success a notice dialog appears, and its OK resets the form, reloads the account info and
 * opens a help web page.
 */
using UnityEngine;

public class PanelDmmMobileID : MonoBehaviour {

	[SerializeField]
	public UILabel _txtID = null;
	[SerializeField]
	public UILabel _passValidTime = null;
	[SerializeField]
	public UIInput _firstPass = null;
	[SerializeField]
	public UIInput _secondPass = null;
	[SerializeField]
	public UIButton _btnDecide = null;
	[SerializeField]
	public UIButton _btnCopyID = null;
	[SerializeField]
	public UISlicedSprite _firstPassBG = null;
	[SerializeField]
	public UISlicedSprite _secondPassBG = null;

	/// <summary>
	/// Placeholder for the first field; setInfo replaces it when a still-valid password already
	/// exists, and Initialize reapplies whatever it currently holds.
	/// </summary>
	private string                            firstPassDefault = "半形英數字6個字以上12個字以内";

	/// <summary>
	/// Entries last committed by the input handlers; Update compares these rather than the live
	/// field values.
	/// </summary>
	private string _password1 = "";
	private string _password2 = "";
	private bool _inProgress = false;
	/// <summary>
	/// Set true only by a matching second entry; while false, Update leaves the decide button as it
	/// is.
	/// </summary>
	private bool _updateBtn = false;
	/// <summary>
	/// Stays true after a failed or already-linked fetch, so the highlight and button logic in
	/// Update never runs in those cases.
	/// </summary>
	private bool _onLoad;


	// Use this for initialization
	void Start () 
	{
		// フラグを初期化
		_inProgress = false;

		// テキスト設定
		_txtID.text = "取得中…";
		_btnCopyID.isEnabled = false;
		this._passValidTime.text = string.Empty;

		// UI初期化
		this.Initialize();

		// クライアント情報を取得する
		this._onLoad = (DataManager.user.dmmmobile == null);
		if(_onLoad == true){
			SequenceManager.ShowProgressIcon(true);
			DataManager.accessor.getDmmMobileAccount(res=>{
	            SequenceManager.ShowProgressIcon(false);
				// Destroyed Unity objects compare equal to null, so a callback arriving after the
				// panel closed returns here.
				if( this == null ) { return; }
				if( res == DP_RESULT.OK ){
					/* 取得できていたらこのまま */
					setInfo();
					this._onLoad = false;
				}else if(res == DP_RESULT.ERR_ALREADY_COORDINATED){
					// すでに連動完了している場合
					_txtID.text = "連動完畢";
					_btnCopyID.isEnabled = false;
					this._firstPass.enabled = false;
					this._secondPass.enabled = false;

					SystemWindow.SetErrorWindow(ret => {return;}, "已和PC版資料連動完畢。", "OK", null);
				}else{
					/* 情報が取得できなかった場合 */
					_txtID.text = "獲取錯誤";
					_btnCopyID.isEnabled = false;
					this._firstPass.enabled = false;
					this._secondPass.enabled = false;

					SystemWindow.SetErrorWindow(ret => {return;}, "因連動無法取得情報。\n目前此ID無法連動。\n(Err:"+ (int)res +")", "OK", null);
				}
			});
		}else{
			setInfo();
		}
	}

	/// <summary>
	/// Requires DataManager.user.dmmmobile to be loaded. A pass_validtime above zero and later than
	/// server time means a valid password is already set, so the placeholder switches to the
	/// "already set" text.
	/// </summary>
	private void setInfo(){
		// すでにクライアント情報がある場合
		this._txtID.text = DataManager.user.dmmmobile.account;
		_btnCopyID.isEnabled = true;
        int timeout = DataManager.user.dmmmobile.pass_validtime;
        if( timeout > 0 && timeout > DataManager.getServerTime() ) {
			this.firstPassDefault = "設定完畢 (點擊可再次設定)";
			this._firstPass.label.text = firstPassDefault;
        }
	}

	/// <summary>
	/// UI初期化
	/// </summary>
	public void Initialize()
	{
		// Returns to the first-field state: second field disabled, decide button off, stored
		// entries cleared, first field lit and second field dimmed.
		this._firstPass.label.text = firstPassDefault;

		this._firstPass.enabled = true;

		this._secondPass.label.text = "";
		this._secondPass.enabled = false;

		this._btnDecide.isEnabled = false;

		this._password1 = "";
		this._password2 = "";

		this._firstPassBG.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		this._secondPassBG.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		this._updateBtn = false;
	}

	/// <summary>
	/// 設定中か
	/// </summary>
	/// <returns></returns>
	public bool IsInProgress()
	{
		return this._inProgress;
	}

	/// <summary>
	/// 設定を途中キャンセルする
	/// </summary>
	public void CancelIssue()
	{
		this._inProgress = false; 
	}

	// Update is called once per frame
	void Update () 
	{
		if(this._onLoad == true){
			return;
		}

		// Highlights follow focus; when neither field is selected, the colours stay as they were.
		if(this._secondPass.isSelected == true)
		{
			this._firstPassBG.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			this._secondPassBG.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		if(this._firstPass.isSelected == true)
		{
			this._firstPassBG.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			this._secondPassBG.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}

		// 更新フラグが立っていない場合は何もしない
		if(this._updateBtn == false){ return; }

		// 6桁以上12桁以内チェック
		if(this._password1.Length >= 6
			&& this._password1.Length <= 12
			&& this._password1 == this._password2)
		{
			this._btnDecide.isEnabled = true;
		}
		else
		{
			this._btnDecide.isEnabled = false;
		}
	}

	/// <summary>
	/// 最初のパスワード設定
	/// </summary>
	public void SetFirstPassword()
	{
		this._inProgress = true; 

		// 入力したパスワードを記録する
		this._password1 = _firstPass.value;

		// 文字列チェック
		System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(this._password1, "^[a-zA-Z0-9]+$");
		if( m.Success == true )
		{
			if(this._password1.Length >= 6
				&& this._password1.Length <= 12)
			{
				this._firstPassBG.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				this._secondPassBG.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	
				// 二回目のパスワードを入力可能にする
				this._secondPass.enabled = true;
	
				// 入力済みのパスワードと２回目のパスワードが一致しない場合は警告メッセージを出す
				if(this._password1 != this._password2)
				{
					this._secondPass.label.text = "為保險起見，請重新輸入";
				}
			}
			else
			{
				// 桁数制限
				// 二回目のパスワードを入力不可能にして、警告メッセージを出す
				this._secondPass.enabled = false;

				// 二回目のパスワードをキャンセル
				this._btnDecide.isEnabled = false;
				this._updateBtn = false;
				
				this._password1 = "";
				this._firstPass.value	= "";

				this.SetCommonDialog("", "密碼請設定半形英數字\n" + NGUIFontColorTag.red + "6個字以上、12個字以内" + NGUIFontColorTag.end + "\n。", null);
			}
		}
		else
		{
			// 文字列が不正な場合
			// 二回目のパスワードを入力不可能にして、警告メッセージを出す
			this._secondPass.enabled = false;

			// 二回目のパスワードをキャンセル
			this._btnDecide.isEnabled = false;
			this._updateBtn = false;

			this._password1 = "";
			this._firstPass.value	= "";

			this.SetCommonDialog("", "密碼請設定半形英數字\n" + NGUIFontColorTag.red + "6個字以上、12個字以内" + NGUIFontColorTag.end + "\n。", null);
		}
	}

	/// <summary>
	/// 最初のパスワード入力をキャンセル
	/// </summary>
	public void CancelFirstPassword()
	{
		// Restores the last committed first entry in place of the abandoned edit.
		this._firstPass.value		= this._password1;
	}

	/// <summary>
	/// ２回目のパスワード設定
	/// </summary>
	public void SetSecondPassword()
	{
		this._inProgress = true; 

			// ２回目のパスワードを記録する
			this._password2 = this._secondPass.value;
	
			// 入力済みのパスワードと２回目のパスワードが一致しない場合は警告メッセージを出す
			if(this._password2 != this._password1)
			{
				// Passing the second field makes the dialog's OK clear it for re-entry.
				this.SetCommonDialog("", "密碼不一致。\n請再次輸入。", this._secondPass);
				this._updateBtn = false;
			}
			else
			{
				// メッセージを消して、ボタンアクティブに
				this._firstPassBG.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				this._secondPassBG.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

				this._updateBtn = true;
			}
	}

	/// <summary>
	/// ２回目のパスワード入力をキャンセル
	/// </summary>
	public void CancelSecondPassword()
	{
		this._secondPass.value	= "";
	}

	/// <summary>
	/// パスワードを決定する
	/// </summary>
	public void Decide()
	{
		// Live field values are used here, not the committed ones, and a mismatch resets the whole
		// form.
		this._password1 = this._firstPass.value;
		this._password2 = this._secondPass.value;

		if(this._password2 != this._password1)
		{
			this.SetCommonDialog("", "密碼不一致。\n請再次輸入。", this._secondPass);
			this.Initialize();
			return;
		}

        SoundManager.GetSePlayer().PlaySE("SE_FIX");
        // Inputs and the button are disabled before the request so it cannot be sent again while
        // pending.
        this._firstPass.enabled = false;
        this._secondPass.enabled = false;
        this._btnDecide.isEnabled = false;
        this._updateBtn = false;

		SequenceManager.ShowProgressIcon(true);
        DataManager.accessor.setDmmMobilePassword( delegate( DP_RESULT res )
        {
            SequenceManager.ShowProgressIcon(false);

            DebugUtils.Assert( this != null, "Lambda中にオブジェクトが無効になった模様");
            if( this == null ) { return; }

            if( res == DP_RESULT.OK )
            {
                this.ShowIssueOK();
            }
            else
            {
                // On failure the form is reset, so both passwords must be entered again.
                this.SetCommonDialog("", "發生錯誤，無法設定。\n請再次輸入。", null);
                this.Initialize();
            }
        },this._password1);


	}
	
	public void CopyID()
	{
        SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
		// Needs loaded account data; the copy button is only enabled after setInfo.
		NativePlugin.SetClipBoard ("鎖鏈戰記連動ID："+DataManager.user.dmmmobile.account);
	}

	/// <summary>
	/// 設定完了したときのOKを表示
	/// </summary>
	private void ShowIssueOK()
	{
        // フラグリセット
		this.CancelIssue();
		// Shows the new password's expiry time, wrapped in a black colour tag.
		this._passValidTime.text = "[c][000000]" + DataManager.getTimeString( DataManager.user.dmmmobile.pass_validtime, false ) + NGUIFontColorTag.end;

		// メッセージを組み立てて
		string sMsg =	"資料連動ID/密碼\n已發行完畢\n";
		sMsg +=			"\n※按下OK，即會跳轉至【資料連動注意事項】。";

		// パネルを生成して
		GameObject addObj	= NGUITools.AddChild( this.transform.parent.gameObject, Resources.Load< GameObject >( "2D/Prefab/Common/Panel_Common" ) );
		addObj.name			= "Panel_Common";
		PanelCommonDialog panel = addObj.GetComponent< PanelCommonDialog >();
		Vector3 transPos	= addObj.transform.localPosition;
		transPos.z			= -5;
		addObj.transform.localPosition	= transPos;
		
		// 設定
		panel.SetCommonDialog(
			delegate( bool ret )													// コールバック
			{
				DebugUtils.Assert( this != null, "Lambda中にオブジェクトが無効になった模様");
				if( this == null ) { return; }
		
				// パネル削除
				SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
				panel.Dismiss(true);
				panel = null;
		
				// init
				this.Initialize();
				// setInfo re-reads the account so the placeholder shows the set state; the web
				// page opens after the reset.
				this.setInfo();
				this._firstPass.enabled = true;

				ShowWeb();
			}
			, PanelCommonDialog.TitleType.Prefab
			, "DialogTitle_Caption_Caution"											// 「Common_0052」	// 注意
			, sMsg					// メッセージ
			, true	// OKボタン
			, false		// Cancelボタン
		);
		panel.SetOKButtonTxt( "OK" );
	}

    private void ShowWeb()
    {
        // パネルを生成して
        GameObject addObj = GameObject.Instantiate(Resources.Load<GameObject>("2D/Prefab/Common/Panel_Web"));
        addObj.name = "Panel_Web";
        PanelWebDialog webDialog = addObj.GetComponent<PanelWebDialog>();

        // 設定
        string timeMsec	= "?v=" + DataManager.getServerTimeMsec().ToString();
		string pageName		= "help/DMM_mobile.html" + timeMsec;
		string url			= DataManager.accessor.getWebURL( pageName );

        webDialog.SetWebViewDialog(
            delegate ( bool sel )               // コールバック
            {
                DebugUtils.Assert(this != null, "Lambda中にオブジェクトが無効になった模様");
                if (this == null) { return; }

                // Guards against the dialog component being gone before its callback runs.
                if (webDialog == null) { return; }
                webDialog.Dismiss(true);
            }
            , "【通知】"                     // ヘッダー
			, url
            , null

        );
    }

    /// <summary>
	/// PanelCommonDialogを表示する
	/// </summary>
	private void SetCommonDialog( string title, string msg, UIInput input )
	{
		// パネルを生成して
		GameObject addObj	= NGUITools.AddChild( this.transform.parent.gameObject, Resources.Load< GameObject >( "2D/Prefab/Common/Panel_Common" ) );
		addObj.name			= "Panel_Common";
		PanelCommonDialog panel = addObj.GetComponent< PanelCommonDialog >();
		Vector3 transPos	= addObj.transform.localPosition;
		transPos.z			= -5;
		addObj.transform.localPosition	= transPos;
		
		// 設定
		panel.SetCommonDialog(
			delegate( bool ret )													// コールバック
			{
				DebugUtils.Assert( this != null, "Lambda中にオブジェクトが無効になった模様");
				if( this == null ) { return; }
		
				// パネル削除
				SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
				panel.Dismiss(true);
				panel = null;

				if( input != null )
				{
					input.value = "";
				}
			}
			, title == "" ? PanelCommonDialog.TitleType.Message : PanelCommonDialog.TitleType.Prefab
			, title
			, msg					// メッセージ
			, true	// OKボタン
			, false		// Cancelボタン
		);
		panel.SetOKButtonTxt( "OK" );
	}

}
