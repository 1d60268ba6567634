/*
 * Reserves a new unit index when the panel opens, and on OK passes that index and the typed name
 * to UTScene.AddData. Closing clears the label and the input.
 */
using UnityEngine;

public class UTAddPanel : GuiPanel 
{
	private int m_unitIndex;
	public CustomLabel m_unitIndexLabel;
	public UIInput m_unitIndexNameInput;

	#region 함수
	public void OpenPanel()
	{
		ShowPanel();

		m_unitIndex = UTScene.Instance.GenerateUnitIndex();
		m_unitIndexLabel.SetTextArgument("UnitIndex : {0}", m_unitIndex);
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		m_unitIndexLabel.SetArgument(string.Empty);
		m_unitIndexNameInput.value = string.Empty;
	}

	void OKButton()
	{
		// An empty name only logs and returns, so the panel stays open.
		if(m_unitIndexNameInput.value == string.Empty)
		{
			//임시로 어싸트 경고 띄우기
			Debug.Log("유닛인덱스 네임을 입력 해 주세요.");
			return;
		}

		UTScene.Instance.AddData(m_unitIndex, m_unitIndexNameInput.value);

		ClosePanel();
	}
	#endregion
}
