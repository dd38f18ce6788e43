/// <summary>
/// Ids and kinds that the master tables share.
/// </summary>
public static class MasterDataTable
{
	public enum CommonRewardType
	{
		none = 0,
		character = 1,
		weapon = 2,
	}

	public static class Asset
	{
		public enum MapAreaId
		{
			sea1 = 4,
		}
	}
}
