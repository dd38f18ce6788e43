using UnityEngine;

/// <summary>
/// A treasure's icon and name.
/// </summary>
public class ItemTreasureBox : MonoBehaviour
{
	public static readonly string _fairyStone = "icon_stone";
	public static readonly string _fairyStoneName = "精靈石";

	public static void GetIconName( TreasureKind kind, int id, long num, out string iconName, out string itemName )
	{
		iconName = "icon_" + kind + "_" + id;
		itemName = kind == TreasureKind.stone ? _fairyStoneName : DataManager.item.GetName( id );
	}
}
