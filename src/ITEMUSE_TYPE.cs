/// <summary>
/// USE_STONE is 0, so a zeroed value means the stone path.
/// </summary>
public enum ITEMUSE_TYPE
{
	USE_STONE,
	USE_ITEM
}
