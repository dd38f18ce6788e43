/// <summary>
/// Mutable value type that bundles quest, chapter, conquest, party character IDs and next sequence
/// data, and is copied whole on assignment.
/// </summary>
public struct DramaInfo
{
	public bool isTutorial;
	public int questID;
	public int chapter;
	public bool isBattleAfter;
	public string nextSequence;
	public daDrama dramaData;
	public int conquestID;
	public int[] ptCharaIds;
	public string _title;
	public int _hero;
}
