/*
 * Two BULLET_SE_TYPE values; NORMAL is 0, so it is the default.
 */
using System;

[Serializable]
public enum BULLET_SE_TYPE
{
	NORMAL,
	NONE
}
