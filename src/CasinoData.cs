/*
 * Casino games and casino kinds; in CasinoType, Max comes right after Preson.
 */
using System;

[Serializable]
public enum CasinoGame
{
	HighAndLow,
	CasinoRace,
	ComingSoon
}
[Serializable]
public enum CasinoType
{
	Normal,
	Preson,
	Max
}
