// Stand-in for the NGUI interface kit: a button keeps whether it takes taps and what a tap runs.
using System.Collections.Generic;

public class UIButton : UIWidgetContainer
{
	public bool isEnabled { get; set; } = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
