/*
 * Unit picker panel: OpenPanel adds a button for each unit script, named by its numeric unit index
 * and labeled with the unit name. A click parses that index back, hands the unit's index name to
 * SDToolScene.ChangeUnit and closes the panel, and closing destroys the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class SDToolUnitListPanel : GuiPanel
{
    public UIGrid m_listGrid;

    public void OpenPanel()
    {
        base.ShowPanel();

        Dictionary<int, UnitScript>.Enumerator iterEnd = ScriptManager.Instance.GetUnitScriptList().GetEnumerator();
        while (iterEnd.MoveNext())
        {
            UnitScript unitScript = iterEnd.Current.Value;

            var obj = ResourceManager.Instance.ClonePrefab("CustomButton");

            // The name must stay a plain integer because ClickList reads it back with int.Parse.
            obj.name = string.Format("{0}", unitScript._unitIndex);

            CustomButton customButton = obj.GetComponent<CustomButton>();
            customButton.m_text.SetTextArgument("{0}", unitScript._unitName);
            customButton.transform.parent = m_listGrid.transform;
            customButton.transform.localPosition = Vector3.zero;
            customButton.transform.localScale = Vector3.one;

            var btnListener = UIEventListener.Get(obj);
            btnListener.onClick += ClickList;
        }

        m_listGrid.repositionNow = true;
	}

    public override void ClosePanel()
    {
        base.ClosePanel();

        for (int i = 0; i < m_listGrid.transform.childCount; ++i)
        {
            Destroy(m_listGrid.transform.GetChild(i).gameObject);
        }
        // Destroy is deferred to the end of the frame, so detaching empties the grid immediately
        // for the next OpenPanel.
        m_listGrid.transform.DetachChildren();
    }

    public void ClickList(GameObject clickObject)
    {
        // 오브젝트의 이름으로부터 유닛 이름 중 인덱스를 가져옴
        int unitIndex = int.Parse(clickObject.name);
        UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);

        SDToolScene.Instance.ChangeUnit(unitScript._unitIndexName);
        ClosePanel();
    }		
}
