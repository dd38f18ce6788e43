/// <summary>
/// The tower (DataManager.tower): its own team sets.
/// </summary>
public class daTower
{
	public class Deck
	{
		public int towerFormIdx;
	}

	public enum TowerType
	{
		Normal,
		Hard,
	}

	public static readonly string TowerFirstTutorialReadPrefsName = "TowerFirstTutorialRead";
	public static readonly string NewSeasonDialogPrefsName = "TowerNewSeasonDialog";
	public static readonly string PlayerPrefNewTowerHelp = "NewTowerHelp";

	public Deck deck = new Deck();
	public daPlayer player = new daPlayer();

	/// <summary>
	/// The prefs key of the first visit to a tower of that type, e.g. "TowerFirstVisitRead_Hard".
	/// </summary>
	public static string GetTowerFirstVisitReadPrefsName( TowerType type )
	{
		return "TowerFirstVisitRead_" + type.ToString();
	}
}
