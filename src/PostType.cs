/// <summary>
/// Members take implicit values None = 0 through NotPost = 4; reordering changes stored values.
/// </summary>
public enum PostType
{
	None,
	PrePost,
	Wait,
	Post,
	NotPost
}
