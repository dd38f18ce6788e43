/*
 * Kinds of boss attack; Normal is -1, so wing_attack01 is 0.
 */
using System;

[Serializable]
public enum BOSS_ATK_TYPE
{
	Normal = -1,
	wing_attack01,
	tail_attack01,
	breath_attack_depth01,
	breath_attack_width01,
	howling01,
	earthquake_attack01,
	Max
}
