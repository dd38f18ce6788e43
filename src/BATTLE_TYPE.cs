/*
 * Kinds of battle action, with NONE first and MAX after the last one.
 */
using System;

[Serializable]
public enum BATTLE_TYPE
{
	NONE,
	SHORT_ATTACK,
	LONG_ATTACK,
	HEAL,
	EXPLOSION,
	MUTATE,
	MANA_BREAK,
	LONG_MANA_BREAK,
	MAX
}
