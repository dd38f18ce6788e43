// Placeholder: SeqAlchemy calls SequenceManager.SetErrorWindow(callback, message), a form
// SequenceManager lacks. It belongs in SequenceManager.cs; remove this file when it is there.
using System;

public static class PendingSequenceManager
{
	extension( SequenceManager )
	{
		/// <summary>
		/// The error window with its OK button only.
		/// </summary>
		public static void SetErrorWindow( Action<bool> callback, string message )
		{
			SequenceManager.SetErrorWindow( callback, message, "OK", null, false );
		}
	}
}
