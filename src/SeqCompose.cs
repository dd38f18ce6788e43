using UnityEngine;

/// <summary>
/// The fusion screen's statics; the screen is not in this source.
/// </summary>
public class SeqCompose : MonoBehaviour
{
	public enum SceneOpenMode
	{
		ComposeMain,
	}

	public static SceneOpenMode _sceneOpenMode = SceneOpenMode.ComposeMain;
	public static long _baseCharaIdx = -1;

	public static void ClearComposeData()
	{
		_baseCharaIdx = -1;
	}
}
