using System;
using UnityEngine;

/// <summary>
/// The error window above every screen: a common dialog under the root object "SystemWindow".
/// A tap answers the callback (true for OK, false for Cancel) and closes the window.
/// </summary>
public static class SystemWindow
{
	private static GameObject _root;

	// Offers OnClickWeb on the window when the error comes with a web page.
	private class WebLink : MonoBehaviour
	{
		public string url;

		public void OnClickWeb()
		{
			Application.OpenURL( url );
		}
	}

	public static void SetErrorWindow( Action<bool> callback, string message, string ok, string cancel )
	{
		SetErrorWindow( callback, message, ok, cancel, false );
	}

	public static void SetErrorWindow( Action<bool> callback, string message, string ok, string cancel, bool isTop )
	{
		SetErrorWindow( callback, message, ok, cancel, string.Empty, string.Empty, string.Empty, isTop );
	}

	/// <summary>
	/// A null or empty cancel hides the Cancel button; a webUrl adds webText to the message.
	/// </summary>
	public static void SetErrorWindow( Action<bool> callback, string message, string ok, string cancel, string title, string webText, string webUrl, bool isTop )
	{
		if ( _root == null ) {
			_root = new GameObject( "SystemWindow" );
		}
		GameObject window = NGUITools.AddChild( _root, Resources.Load( "2D/Prefab/Common/Panel_Common" ) as GameObject );
		PanelCommonDialog dialog = window.GetComponent<PanelCommonDialog>();
		if ( !string.IsNullOrEmpty( webUrl ) ) {
			message += "\n" + webText;
			window.AddComponent<WebLink>().url = webUrl;
		}
		bool hasTitle = !string.IsNullOrEmpty( title );
		dialog.SetCommonDialog( delegate ( bool res )
		{
			dialog.Dismiss( true );
			if ( callback != null ) {
				callback( res );
			}
		}, hasTitle ? PanelCommonDialog.TitleType.TextOnly : PanelCommonDialog.TitleType.None, title, message, true, !string.IsNullOrEmpty( cancel ), isTop );
		dialog.SetOKButtonTxt( ok );
		dialog.SetCancelButtonTxt( cancel );
	}
}
