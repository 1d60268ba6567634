// Stands in for NGUI's UILabel: holds its text and font; the screen shows the text.
public class UILabel : UIWidget
{
	public string text = "";
	public UIFont bitmapFont;

	public override string ScreenText()
	{
		return "label \"" + (text ?? "").Replace("\n", "\\n") + "\"";
	}
}
