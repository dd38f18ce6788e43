using System;
using UnityEngine;

/// <summary>
/// A character who comes in with a message. Hidden until BringIn; its Close button calls back the
/// caller of BringIn, who dismisses it.
/// </summary>
public class CharacterMessage : MonoBehaviour
{
	[SerializeField] private UILabel _message = null;

	private Action<bool> _callback;

	private void Awake()
	{
		gameObject.SetActive( false );
	}

	/// <summary>
	/// Requests the character's picture; false when there is none to show.
	/// </summary>
	public bool Initialize( string bundle, string dialogBundle, string textureName )
	{
		if ( string.IsNullOrEmpty( bundle ) || string.IsNullOrEmpty( textureName ) ) {
			return false;
		}
		AssetBundleManager.Get().LoadRequest( typeof( Texture2D ), bundle, textureName );
		return true;
	}

	public bool IsShow()
	{
		return gameObject.activeSelf;
	}

	public void BringIn( Action<bool> callback, string contents )
	{
		_callback = callback;
		_message.text = contents;
		gameObject.SetActive( true );
	}

	public void Dismiss()
	{
		gameObject.SetActive( false );
	}

	private void OnClickClose()
	{
		if ( _callback != null ) {
			_callback( true );
		}
	}
}
