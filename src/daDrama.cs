/// <summary>
/// The drama a quest opens with.
/// </summary>
public class daDrama
{
	public int dramaID;
	public int chapter;
}
