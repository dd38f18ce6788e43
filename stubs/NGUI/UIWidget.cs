// Stand-in for the NGUI interface kit: widgets, with the members the game calls.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
	// The label that shows the text, and whether the field has the focus.
	public UILabel label;
	public bool isSelected { get; set; }
}

public class UIToggle : MonoBehaviour
{
	public bool startsActive;
}

public class UIWidgetContainer : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIGrid : UIWidgetContainer
{
}
