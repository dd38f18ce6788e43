// Stand-in for the NGUI interface kit: widgets, with the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int width = 100;
	public int height = 100;
	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public UIAtlas atlas;
}

public class UISlicedSprite : UISprite
{
}

// The sprites of an atlas, by name; the art itself is not here.
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		return spriteList.Find(s => s.name == name);
	}
}

public class UISpriteData
{
	public string name;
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

// Lays its children out; with nothing drawn, their order is all there is.
public class UIGrid : UIWidgetContainer
{
	public void Reposition()
	{
	}
}

// Lays its children out in rows, sorted by name.
public class UITable : UIWidgetContainer
{
	public Transform cachedTransform { get { return transform; } }

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform) children.Add(child);
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++) children[i].SetSiblingIndex(i);
	}
}

public static class NGUIMath
{
	// The widgets under t stacked in rows: the tallest widget of each shown child, added up.
	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		float height = 0f;
		foreach (Transform child in t)
		{
			if (!child.gameObject.activeSelf) continue;
			float row = 0f;
			foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>()) row = System.Math.Max(row, w.height);
			height += row;
		}
		return new Bounds(Vector3.zero, new Vector3(0f, height, 0f));
	}
}

// Draws its widgets in order of depth.
public class UIPanel : MonoBehaviour
{
	public int depth;
}

// A scrolled area: a reset puts it back at its start.
public class UIScrollView : MonoBehaviour
{
	public void DisableSpring()
	{
	}

	public void ResetPosition()
	{
		transform.localPosition = Vector3.zero;
	}
}
