/// <summary>
/// Holds one choice dialog's data: the selection kind, title, question and up to five button
/// labels. Reset blanks everything, so SelectButtonPanel hides every button.
/// </summary>
public class SelectButtonInfo
{
	public DialogSelectIndex _selectIndex;
	public string _title;
	public string _question;
	public string _buttonText1;
	public string _buttonText2;
	public string _buttonText3;
	public string _buttonText4;
	public string _buttonText5;

	public void Reset()
	{
		_selectIndex = DialogSelectIndex.None;
		_title = string.Empty;
		_question = string.Empty;
		_buttonText1 = string.Empty;
		_buttonText2 = string.Empty;
		_buttonText3 = string.Empty;
		_buttonText4 = string.Empty;
		_buttonText5 = string.Empty;
	}
}
