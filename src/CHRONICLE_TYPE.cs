/*
 * CHRONICLE_TYPE values, where C_ATTACK_ALL is 1, between NONE and MAX.
 */
using System;

[Serializable]
public enum CHRONICLE_TYPE
{
	NONE,
	C_ATTACK_ALL,
	MAX
}
