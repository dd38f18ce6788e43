using UnityEngine;

/// <summary>
/// The box of arcana (cards) to choose from.
/// </summary>
public class PanelArcanaBox : MonoBehaviour
{
	/// <summary>
	/// A chosen card and how many cards of its ID are used.
	/// </summary>
	public class SelectedArcana
	{
		public CardInfo arcana;
		public int selectedNum;
	}
}
