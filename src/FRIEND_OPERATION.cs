/// <summary>
/// Four friend actions numbered 0 to 3, from ACCEPT through REMOVE_OFFER.
/// </summary>
public enum FRIEND_OPERATION
{
	ACCEPT,
	RELEASE,
	OFFER,
	REMOVE_OFFER
}
