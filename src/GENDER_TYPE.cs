/// <summary>
/// Members take implicit values from None = 0 upward, so inserting or reordering shifts every later
/// stored value.
/// </summary>
public enum GENDER_TYPE
{
	None,
	Human,
	Bone,
	Shadow,
	Goblin,
	Treant,
	Boss,
	Oni,
	Lizard,
	Dragon,
	Golem,
	Giant,
	Beast,
	Gel,
	Ghost,
	Sahagin,
	Clione,
	Crab,
	Kraken,
	Metal,
	Butterfly,
	Bird,
	Giantbird,
	Wyvern,
	Boa,
	Wolf,
	Deamon,
	Dangan,
	Bat,
	Frog,
	Slime,
	Buffalo,
	White,
	Collabo
}
