public class daUser
{
	public daPlayer player = new daPlayer();
	public DmmMobileInfo dmmmobile;		// the link ID; null until asked for
}
