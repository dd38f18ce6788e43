namespace Newtonsoft.Json
{
	/// <summary>
	/// Specifies the state of the property in JSON serialization.
	/// </summary>
	public enum Required
	{
		/// <summary>
		/// Optional property.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Property must be defined in JSON but can be a null value.
		/// </summary>
		AllowNull = 1,
		/// <summary>
		/// Property must be defined in JSON and cannot be a null value.
		/// </summary>
		Always = 2
	}
}
