using UnityEngine;

public class PanelTown : MonoBehaviour
{
	public static bool _setQuestEffect;
}
