/// <summary>
/// The gacha places, by their tickets' offset from the first ticket. The two moe gachas have a
/// place number one higher than their offset.
/// </summary>
public enum AreaCodeGacha
{
	Gacha1,
	Gacha2,
	Gacha3,
	Gachamoe2,
	Gachamoe3,
}
