public class RaidInfo
{
}
