// Stand-in for the NGUI interface kit: a widget that shows a texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public void MarkAsChanged()
	{
	}
}
