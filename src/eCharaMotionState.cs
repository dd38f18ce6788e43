/// <summary>
/// MotionNone is -1, so MotionWalk is 0; the Warn variants make this list longer than eCharaState.
/// </summary>
public enum eCharaMotionState
{
	MotionNone = -1,
	MotionWalk,
	MotionWalkWarn,
	MotionWait,
	MotionWaitWarn,
	MotionAttack,
	MotionSpAttack,
	MotionShot,
	MotionSpShot,
	MotionGuard,
	MotionStun,
	MotionColliHit,
	MotionDamageS,
	MotionDamageL,
	MotionDead,
	MotionWin,
	MotionSkill,
	MotionSkillAccumulate,
	MotionDenju,
	MotionDenjuAccumulate,
	MotionEscape,
	MotionExtra
}
