/// <summary>
/// flag names the USER_FLAGS bit set once this description has been read.
/// </summary>
public struct sFirstDescItem
{
	public string title;

	public string message;

	public USER_FLAGS flag;
}
