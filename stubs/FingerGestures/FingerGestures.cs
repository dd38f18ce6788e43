// Stand-in for the FingerGestures plug-in: the component that reports taps on the screen.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos);

	public static FingerGestures Instance { get; private set; }

	public static event FingerTapEventHandler OnFingerTap;

	private void Awake() { Instance = this; }
}
