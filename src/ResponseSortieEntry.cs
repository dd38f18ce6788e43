/// <summary>
/// The server's answer to a sortie: its grade, the records it set and the chests it earned.
/// </summary>
public class ResponseSortieEntry
{
	public SortieEvaluation evaluation;
	public bool isDamageNewRecord;
	public bool isEvaluationNewRecord;
	public ItemDetail[] items = new ItemDetail[0];
}
