using UnityEngine;

/// <summary>
/// The story book: its two pages, their colour, a page flip and the fades around it, each
/// finishing after the seconds given.
/// </summary>
public class PanelBook : MonoBehaviour
{
	public enum BookPageType
	{
		White,
		Dark,
	}

	[SerializeField] private PanelPageEffect _leftPage = null;
	[SerializeField] private PanelPageEffect _rightPage = null;
	[SerializeField] private UILabel _pageColour = null;

	private BookPageType _pageType = BookPageType.White;
	private PanelPageEffect.PageSide _flipSide = PanelPageEffect.PageSide.LeftSide;
	private float _flipTime;

	private PanelPageEffect Page( PanelPageEffect.PageSide side )
	{
		return side == PanelPageEffect.PageSide.LeftSide ? _leftPage : _rightPage;
	}

	public PanelPageEffect.PageSide GetCurrentPageFlipSide()
	{
		return _flipSide;
	}

	public bool IsFadeDone( PanelPageEffect.PageSide side )
	{
		return Page( side ).IsFadeDone();
	}

	public bool IsFlipDone()
	{
		return _flipTime <= 0f;
	}

	public void FlipPage( PanelPageEffect.PageSide side, BookPageType pageType, float seconds )
	{
		_flipSide = side;
		_flipTime = seconds;
		SetPageType( pageType );
	}

	/// <summary>
	/// The flipped page fades in; the menu and the page each start after their delay.
	/// </summary>
	public void StartPageFadeIn( float seconds, float delayMenu, float delayPage )
	{
		Page( _flipSide ).StartFade( seconds + System.Math.Max( delayMenu, delayPage ) );
	}

	public void StartPageFadeOut( float seconds, float delayMenu, float delayPage )
	{
		Page( _flipSide ).StartFade( seconds + System.Math.Max( delayMenu, delayPage ) );
	}

	public BookPageType GetCurrentPageType()
	{
		return _pageType;
	}

	public void SetPageType( BookPageType pageType )
	{
		_pageType = pageType;
		_pageColour.text = pageType.ToString();
	}

	private void Update()
	{
		_flipTime -= Time.deltaTime;
	}
}
