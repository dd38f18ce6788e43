// Stand-in for the FingerGestures plug-in: the component that reports taps on the screen.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos);

	public static FingerGestures Instance { get; private set; }

	public static event FingerTapEventHandler OnFingerTap;

	private void Awake() { Instance = this; }

	// A tap on the screen, as the device reports it.
	public static void Tap(int fingerIndex, Vector2 fingerPos)
	{
		if (OnFingerTap != null) OnFingerTap(fingerIndex, fingerPos);
	}
}
