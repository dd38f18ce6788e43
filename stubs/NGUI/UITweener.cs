// Stand-in for the NGUI interface kit: a tween plays forward or back over its duration, then runs
// its onFinished delegates.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public class UITweener : MonoBehaviour
{
	public float duration = 0.25f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	private float _left;

	public Direction direction { get; private set; }
	public GameObject cachedGameObject { get { return gameObject; } }

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		direction = forward ? Direction.Forward : Direction.Reverse;
		_left = duration;
		enabled = true;
	}

	// Back to the start of the forward play.
	public void ResetForward(bool forward)
	{
		direction = Direction.Forward;
		_left = 0f;
	}

	private void Update()
	{
		if (_left <= 0f) return;
		_left -= Time.deltaTime;
		if (_left <= 0f) EventDelegate.Execute(onFinished);
	}
}
