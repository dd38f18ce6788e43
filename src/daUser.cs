public class daUser
{
	public daPlayer player = new daPlayer();
}
