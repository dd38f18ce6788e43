/// <summary>
/// The result of a fusion for the result screen.
/// </summary>
public class CharaResultInfo
{
	public long cardIdx;
	public bool changeWeapon;

	public bool IsChangeWeapon()
	{
		return changeWeapon;
	}
}
