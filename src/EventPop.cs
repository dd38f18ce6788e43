/*
 * Shows a message and a date, writing each text to a main label and its matching shadow label so
 * that both always carry the same string.
 */
using UnityEngine;

public class EventPop : MonoBehaviour {
	[SerializeField]
	private UILabel			_mainLabel;

	[SerializeField]
	private UILabel			_mainLabelShadow;


	[SerializeField]
	private UILabel			_dateLabel;

	[SerializeField]
	private UILabel			_dateLabelShadow;


	public void Initialize() {
	}

	public void SetMessage( string text)
	{
		_mainLabel.text = text;
		_mainLabelShadow.text = text;
	}

	public void SetDate( string text)
	{
		_dateLabel.text = text;
		_dateLabelShadow.text = text;
	}
}
