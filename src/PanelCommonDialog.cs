using System;
using UnityEngine;

/// <summary>
/// The common dialog: a title, a message, OK and Cancel.
/// </summary>
public class PanelCommonDialog : MonoBehaviour
{
	public enum TitleType
	{
		None,
		TextOnly,
		Prefab,
		Message,
		CommonBase,
	}

	public static readonly string CautionTitlePrefab = "2D/Prefab/Common/CautionTitle";

	public void SetCommonDialog( Action<bool> callback, TitleType titleType, string title, string message, bool okButton, bool cancelButton )
	{
		SetCommonDialog( callback, titleType, title, message, okButton, cancelButton, false );
	}

	public void SetCommonDialog( Action<bool> callback, TitleType titleType, string title, string message, bool okButton, bool cancelButton, bool isTop )
	{
	}

	public void SetOKButtonTxt( string text )
	{
	}

	public void SetCancelButtonTxt( string text )
	{
	}

	public void Dismiss()
	{
		Dismiss( false );
	}

	public void Dismiss( bool immediate )
	{
	}
}
