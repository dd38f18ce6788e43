/// <summary>
/// A file the server delivers.
/// </summary>
public class DeliverFileInfo
{
}
