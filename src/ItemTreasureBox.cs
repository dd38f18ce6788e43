using UnityEngine;

/// <summary>
/// The chest of one treasure: its in, loop and open animations each finish after a while; open, it
/// shows what it held. Also a treasure's icon and name.
/// </summary>
public class ItemTreasureBox : MonoBehaviour
{
	public static readonly string _fairyStone = "icon_stone";
	public static readonly string _fairyStoneName = "精靈石";
	private const float AnimationSeconds = 0.3f;

	[SerializeField] private UILabel _label = null;

	private ItemDetail _item;
	private float _left;

	public static void GetIconName( TreasureKind kind, int id, long num, out string iconName, out string itemName )
	{
		iconName = "icon_" + kind + "_" + id;
		itemName = kind == TreasureKind.stone ? _fairyStoneName : DataManager.item.GetName( id );
	}

	/// <summary>
	/// opened: the chest shows its treasure from the start.
	/// </summary>
	public void Initialize( ItemDetail item, bool opened, bool small, int index )
	{
		_item = item;
		_label.text = opened ? Contents() : "寶箱";
	}

	public ItemDetail GetTreasureItem()
	{
		return _item;
	}

	/// <summary>
	/// Plays the animation of that name after the delay; an "_Open" one opens the chest.
	/// </summary>
	public void StartAnimation( float delay, string animName )
	{
		_left = delay + AnimationSeconds;
		if ( animName.EndsWith( "_Open" ) ) {
			_label.text = Contents();
		}
	}

	public bool IsAnimationEnd()
	{
		return _left <= 0f;
	}

	private string Contents()
	{
		string icon, name;
		GetIconName( _item.type, _item.id, _item.num, out icon, out name );
		return ( name.Length > 0 ? name : _item.type + " " + _item.id ) + " ×" + _item.num;
	}

	private void Update()
	{
		_left -= Time.deltaTime;
	}
}
