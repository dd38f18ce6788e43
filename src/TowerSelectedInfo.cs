/// <summary>
/// Declares no members, so an instance carries no data or behavior.
/// </summary>
public class TowerSelectedInfo
{
}
