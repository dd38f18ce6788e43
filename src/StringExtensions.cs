using System.Text;

public static class StringExtensions
{
	/// <summary>
	/// Half-width ASCII '!'..'~' to the full-width forms, a space to the ideographic space.
	/// </summary>
	public static string ToZenkaku( this string s )
	{
		if ( s == null ) {
			return null;
		}
		StringBuilder sb = new StringBuilder( s.Length );
		foreach ( char c in s ) {
			if ( c >= '!' && c <= '~' ) {
				sb.Append( (char)( c + 0xFEE0 ) );
			}
			else if ( c == ' ' ) {
				sb.Append( '\u3000' );
			}
			else {
				sb.Append( c );
			}
		}
		return sb.ToString();
	}
}
