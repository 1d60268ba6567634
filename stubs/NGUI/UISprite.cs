// Stands in for NGUI's UISprite: holds its atlas and sprite name; the screen shows the name.
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	public override string ScreenText()
	{
		return "sprite " + spriteName;
	}
}
