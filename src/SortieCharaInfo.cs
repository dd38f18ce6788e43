/// <summary>
/// A character who went on the sortie, and the damage it dealt.
/// </summary>
public class SortieCharaInfo
{
	public string name = string.Empty;
	public int damage;
}
