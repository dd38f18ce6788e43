/// <summary>
/// Kinds of cards.
/// </summary>
public static class KindData
{
	public const MasterDataTable.CommonRewardType TYPE_CHARA = MasterDataTable.CommonRewardType.character;
}
