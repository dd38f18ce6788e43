/// <summary>
/// None is -1, so Walk is 0.
/// </summary>
public enum eCharaState
{
	None = -1,
	Walk,
	Wait,
	Attack,
	SpAttack,
	Shot,
	SpShot,
	Guard,
	Stun,
	ColliHit,
	DamageS,
	DamageL,
	Dead,
	Disappear,
	Win,
	Skill,
	SkillAccumulate,
	Extra
}
