/*
 * Gives other code one shared name per saved notice flag. The fields are static and read-only, so
 * every reader of a key uses the same string, and changing a value makes all of them look up a
 * different stored entry.
 */
using UnityEngine;

/// <summary>
/// The notice panel's prefs keys; the panel is not in this source.
/// </summary>
public class PanelNotify : MonoBehaviour
{
	public static readonly string _playerPrefsAlchemyOpenInfo = "AlchemyOpenInfo";
	public static readonly string _playerPrefsTeacherOpenInfo = "TeacherOpenInfo";
	public static readonly string _playerPrefsStudentOpenInfo = "StudentOpenInfo";
	public static readonly string _playerPrefsUzuOpenInfo = "UzuOpenInfo";
	public static readonly string _playerPrefsReleaseDenjuInfo = "ReleaseDenjuInfo";
	public static readonly string _playerPrefsDenjuInfo = "DenjuInfo";
	public static readonly string _playerPrefsSelectVersionInfo = "SelectVersionInfo";
	public static readonly string _playerPrefsDenjuOpenInfo = "DenjuOpenInfo";
	public static readonly string _playerPrefsTotalWarID = "TotalWarID";
}
