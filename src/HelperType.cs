/// <summary>
/// Max equals the count of real helper kinds and can size arrays indexed by this enum.
/// </summary>
public enum HelperType
{
	NonFriend,
	Friend,
	SpGuest,
	Teacher,
	Max
}
