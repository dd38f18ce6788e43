/// <summary>
/// Three friend request modes: ENCOUNT is 0, SEARCH is 1 and INVITE is 2.
/// </summary>
public enum FRIENDREQ_MODE
{
	ENCOUNT,
	SEARCH,
	INVITE
}
