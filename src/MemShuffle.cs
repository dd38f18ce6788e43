/// <summary>
/// Holders of master values.
/// </summary>
public static class MemShuffle
{
	/// <summary>
	/// A class, so every holder of one instance sees changes made through Value.
	/// </summary>
	public class ParamS_int
	{
		public ParamS_int( int value ) { Value = value; }
		public int Value { get; set; }
	}

	/// <summary>
	/// The same shared holder, for a string.
	/// </summary>
	public class ParamS_string
	{
		public ParamS_string( string value ) { Value = value; }
		public string Value { get; set; }
	}
}
