/// <summary>
/// The event's play state (DataManager.cover), as the server sends it: open, playable, mop-up, and
/// its fever.
/// </summary>
public class daCover
{
	public bool isOpen;
	public bool isPlayable;
	public bool isMopUp;
	public FeverType feverMode;
	public FeverInfo fever;				// null while no fever runs
	public string feverText = string.Empty;
	public bool feverEffect;			// the fever's effect waits to be shown
	public CoverEventAbilityInfo event_ability;	// the event's special cards and quests
	public CoverCurPoint cur_point;		// the points earned on each side

	public bool hasFeverEffect()
	{
		return feverEffect;
	}

	public void clearFeverModeEffect()
	{
		feverEffect = false;
	}
}
