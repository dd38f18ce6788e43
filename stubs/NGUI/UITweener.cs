// Stand-in for the NGUI interface kit: a tween only keeps the direction it was played in.
using UnityEngine;
using AnimationOrTween;

public class UITweener : MonoBehaviour
{
	public Direction direction { get; private set; }

	public void PlayForward() { direction = Direction.Forward; enabled = true; }
	public void PlayReverse() { direction = Direction.Reverse; enabled = true; }
}
