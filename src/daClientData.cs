/// <summary>
/// Marks the client keeps between screens (DataManager.clientData).
/// </summary>
public class daClientData
{
	public int goRaidArea;		// a raid area waiting to be entered, 0 for none
	public int goEventArea;
	public bool isEventArea;
	public int goTouhaArea;
	public int goTowerArea;
	public int goSpeedrun;
	public int lastAreaID = -1;
	public int lastTownID = -1;
	public int lastQuestID = -1;
	public RaidInfo lastPlayedRaidInfo;

	public void Clear()
	{
		goRaidArea = 0;
		goEventArea = 0;
		isEventArea = false;
		goTouhaArea = 0;
		goTowerArea = 0;
		goSpeedrun = 0;
		lastAreaID = -1;
		lastTownID = -1;
		lastQuestID = -1;
		lastPlayedRaidInfo = null;
	}
}
