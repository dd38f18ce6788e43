/// <summary>
/// The sortie result's art names.
/// </summary>
public static class UtilSortie
{
	public static string GetNumberSpriteName( int number )
	{
		return "Result_Number_" + number;
	}

	public static string GetEvaluationTextureFileName( SortieEvaluation evaluation )
	{
		return "Result_Evaluation_" + evaluation;
	}
}
