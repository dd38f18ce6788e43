public class ResponseSortieEntry
{
}
