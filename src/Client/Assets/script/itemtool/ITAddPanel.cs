/*
 * Dialog that reserves a new item index from ITScene when it opens. On OK it adds an entry with
 * that index and the typed name. An empty name logs a message and leaves the dialog open so the
 * name can be entered.
 */
using UnityEngine;

public class ITAddPanel : GuiPanel
{
	int m_index;

    public CustomLabel m_indexLabel;
    public UIInput m_indexNameInput;

	public ITAddPanel()
	{
	}

	public void OpenPanel()
	{
		ShowPanel();
		
		m_index = ITScene.Instance.GenerateIndex();
		m_indexLabel.SetTextArgument("ItemIndex : {0}",m_index);
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		// Clears the label and input so the next open starts blank. The index is regenerated in
		// OpenPanel.
		m_indexLabel.SetArgument(string.Empty);
		m_indexNameInput.value = string.Empty;
	}

	private void OKButton()
	{
		if(m_indexNameInput.value == string.Empty)
		{
			Debug.Log("스테이지인덱스 네임을 입력 해 주세요.");
			return;
		}

		ITScene.Instance.AddData(m_index, m_indexNameInput.value);
		ClosePanel();
	}

}
