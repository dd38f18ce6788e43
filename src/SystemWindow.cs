using System;
using UnityEngine;

/// <summary>
/// The error window above every screen.
/// </summary>
public static class SystemWindow
{
	public static void SetErrorWindow( Action<bool> callback, string message, string ok, string cancel )
	{
		SetErrorWindow( callback, message, ok, cancel, false );
	}

	public static void SetErrorWindow( Action<bool> callback, string message, string ok, string cancel, bool isTop )
	{
		SetErrorWindow( callback, message, ok, cancel, string.Empty, string.Empty, string.Empty, isTop );
	}

	public static void SetErrorWindow( Action<bool> callback, string message, string ok, string cancel, string title, string webText, string webUrl, bool isTop )
	{
	}
}
