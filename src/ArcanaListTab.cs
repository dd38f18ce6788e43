using UnityEngine;

public class ArcanaListTab : MonoBehaviour
{
	/// <summary>タブの位置 </summary>
	public enum TabPos
	{
		Top = 0,		// 上
		Middle,			// 中段
	}

	[SerializeField]
	private UISprite _highLight = null;		// ハイライトのスプライト
	[SerializeField]
	private float _tabWidth = 190.0f;		// タブの幅

	public float tabWidth
	{
		get {
			return _tabWidth;
		}
	}

	/// <summary>
	/// アクティブ状態の設定
	/// </summary>
	public void StartsActive( bool active)
	{
		// Requires a UIToggle on the same object. NGUI reads startsActive when the toggle starts,
		// so set it before then.
		UIToggle toggle = GetComponent<UIToggle>();
		toggle.startsActive = active;
	}

	/// <summary>
	/// 外見の変更
	/// </summary>
	/// <param name="tabPos"> タブの場所 </param>
	public void SetDesign( TabPos tabPos)
	{
		// Any other TabPos leaves the sprite unchanged.
		if ( tabPos == TabPos.Top ) {
			_highLight.spriteName = "Com_tab11";
		} else if ( tabPos == TabPos.Middle ) {
			_highLight.spriteName = "Com_tab12";
		}
	}
}
