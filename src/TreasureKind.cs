/// <summary>
/// Values are stored numerically, so reordering changes the meaning of saved kinds.
/// </summary>
public enum TreasureKind
{
	card,
	chara_rf,
	weapon_rf,
	weapon_ev,
	item,
	stone,
	event_point,
	chara_lb,
	tower_point,
	gold
}
