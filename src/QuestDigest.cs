public class QuestDigest
{
}
