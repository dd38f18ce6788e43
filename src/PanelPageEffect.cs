using UnityEngine;

/// <summary>
/// One side of the book's page: its fade, which finishes after the seconds given.
/// </summary>
public class PanelPageEffect : MonoBehaviour
{
	public enum PageSide
	{
		LeftSide,
		RightSide,
	}

	private float _fadeTime;

	public void StartFade( float seconds )
	{
		_fadeTime = seconds;
	}

	public bool IsFadeDone()
	{
		return _fadeTime <= 0f;
	}

	private void Update()
	{
		_fadeTime -= Time.deltaTime;
	}
}
