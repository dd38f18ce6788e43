using UnityEngine;

/// <summary>
/// The teacher registration panel's prefs key; the panel is not in this source.
/// </summary>
public class PanelTeacherRegist : MonoBehaviour
{
	public static readonly string _playerPrefsTeacherRegistInfo = "TeacherRegistInfo";
}
