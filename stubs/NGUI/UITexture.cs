// Stands in for NGUI's UITexture: holds its texture and UV rectangle; the screen shows the texture's name.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	public override string ScreenText()
	{
		return mainTexture != null ? "texture " + mainTexture.name : null;
	}
}
