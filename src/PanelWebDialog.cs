using System;
using UnityEngine;

/// <summary>
/// A web page in a dialog. There is no web view here: the labels show the header and the address,
/// and the page is opened with Application.OpenURL.
/// </summary>
public class PanelWebDialog : MonoBehaviour
{
	public UILabel _header;
	public UILabel _url;

	private Action<bool> _callback;

	public void SetWebViewDialog( Action<bool> callback, string header, string url, object option )
	{
		_callback = callback;
		_header.text = header ?? string.Empty;
		_url.text = url ?? string.Empty;
		Application.OpenURL( url );
	}

	public void OnClickClose()
	{
		if ( _callback != null ) {
			_callback( true );
		}
	}

	public void Dismiss()
	{
		Dismiss( false );
	}

	public void Dismiss( bool immediate )
	{
		_callback = null;
		Destroy( gameObject );
	}
}
