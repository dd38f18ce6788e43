/// <summary>
/// Marks the client keeps between screens (DataManager.clientData).
/// </summary>
public class daClientData
{
	public int goRaidArea;

	public void Clear()
	{
		goRaidArea = 0;
	}
}
