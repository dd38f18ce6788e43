using UnityEngine;

/// <summary>
/// The casino race's prefs key; the race is not in this source.
/// </summary>
public class RaceInterfaceCtrl : MonoBehaviour
{
	public static readonly string casinoRaceFirstInString = "RaceFirstIn";
}
