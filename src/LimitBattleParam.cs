public class LimitBattleParam
{
	public int[] home;				// homeland ids
	public LimitParamType compare;
	public int border;				// number of members
}
