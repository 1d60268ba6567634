using UnityEngine;
using System.Collections.Generic;

public class SkillLearnPanel : GuiPanel
{

    public UIPanel m_dragPanel;
    public UIGrid m_buySkillLIstGrid;

    /// <summary>
    /// Lists the skill books in the inventory that this unit can learn into the given slot. Each
    /// skill appears once, even if several books teach it.
    /// </summary>
    public void OpenPanel(int unitIndex, SkillSlotIndex slotIndex)
    {
       
        ShowPanel();
        Util.ResetDragPanelPosition(m_dragPanel);

        // 유닛인덱스로 가져온다
        UnitScript unit = ScriptManager.Instance.GetUnitScript(unitIndex);
        // 유닛타입을 가져온다. warrior, assacin, mage , hunter
        SkillType skillType = Util.ChangeFromUnitTypeToSkillType(unit._unitType);
        List<int> list = new List<int>();


        // 스킬 북 리스트를 가져온다. 갯수 있는것 없는것.
        List<int> skillBookList = UserInfo.Instance.invenData.GetInvenListInfoByItemType(ItemType.SkillBook);

        // 스킬북의 리스트에 있는 배운가능한 스킬 추가
        if (skillBookList == null)
            return;

        for (int i = 0; i < skillBookList.Count; i++)
        {
            // 스킬북 인벤토리 정보 가져옴
            InvenSaveData invenInfo = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(skillBookList[i]);
            // 스킬북 정보 불러옴 스킬북으로 스킬인덱스 참조하기
            ItemScript itemScript = ScriptManager.Instance.GetItemScript(invenInfo.itemIndex);
            if (itemScript == null)
            {
                Debug.Log(string.Format("ItemScript is null! Index={0}", invenInfo.itemIndex));
                continue;
            }
            // 아이템으로 스킬스크립트 불러오기
            SkillScript skillScript = ScriptManager.Instance.GetSkillScript(itemScript._skillIndex);

            // 배울 수 없는 스킬을 제외
            if (skillScript._enableLearn == false)
                continue;

            // 공통스킬이거나 슬롯넘버에 맞는 유닛스킬일 경우
            if (skillScript._skillType != SkillType.CommonSkill &&         // 공통 스킬이 아님
                skillScript._skillType != skillType)    // 해당 스킬타입과 같지 않음
                continue;

            // Several inventory entries can lead to the same skill, so only the first one makes a
            // row.
            if (list.Contains(skillScript._skillIndex) == true)
                continue;
            
            list.Add(skillScript._skillIndex);

            GameObject skillObject = ResourceManager.Instance.ClonePrefab("LearnSkillList");

            SkillLearnList skillList = skillObject.GetComponent<SkillLearnList>();

            // The row carries the owned book count from the first matching inventory entry.
            skillList.SetInfo(unitIndex, skillScript, slotIndex, invenInfo.num);

            // Skills the unit already has are still listed but are shown as already learned.
            if (UserInfo.Instance.teamData.IsEnableLearnSkill(unitIndex, itemScript._skillIndex) == false)
            {
                skillList.AlreadyLearnSkill();
            }
            Util.AddGridChild(skillObject, m_buySkillLIstGrid);
        }

        list.Clear();
        list = null;

        // Newly added rows are laid out only after the grid repositions.
        m_buySkillLIstGrid.repositionNow = true;
    }

    /// <summary>
    /// GUIPanel 함수 오버라이드
    /// </summary>
    public override void ClosePanel()
    {
        base.ClosePanel();
        // Clearing the rows on close keeps the next OpenPanel from stacking a second set.
        Util.RemoveGridChild(m_buySkillLIstGrid);

    }

    /// <summary>
    /// 퇴장
    /// </summary>
    public void SkillLearnPanelExit()
    {
        ClosePanel();
    }
}
