using UnityEngine;

public static class FileLoader
{
	/// <summary>
	/// The folder where downloaded files are kept.
	/// </summary>
	public static string GetDocumentsPath()
	{
		return Application.persistentDataPath;
	}
}
