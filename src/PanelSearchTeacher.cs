using UnityEngine;

/// <summary>
/// The teacher search panel's prefs key; the panel is not in this source.
/// </summary>
public class PanelSearchTeacher : MonoBehaviour
{
	public static readonly string _playerPrefsFriendSearchInfo = "FriendSearchInfo";
}
