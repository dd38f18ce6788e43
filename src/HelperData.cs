/// <summary>
/// A helper chosen for a quest.
/// </summary>
public class HelperData
{
}
