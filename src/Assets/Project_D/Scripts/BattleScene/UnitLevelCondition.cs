/*
 * Latches true once a team unit reaches the parsed Level. The unit is either one named unit or,
 * when the index is 0, any unit in the saved list. Init checks at once, and each UnitLevelUp
 * message checks again until the condition is satisfied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class UnitLevelCondition : ActiveCondition {
    private int m_unitIndex;
    private int m_level;

    public UnitLevelCondition() {
    }

    public override void ParseCondition(XmlNode conditionNode) {
        int targetLevel = 0;
        int unitIndex = 0;
        foreach (XmlAttribute attr in conditionNode.Attributes) {
            switch (attr.Name) {
                case "UnitIndex": unitIndex = Util.ChangeFromUnitNameToUnitIndex(attr.Value); break;
                case "Level": targetLevel = Int32.Parse(attr.Value); break;
                default: Debug.Log(string.Format("Invalid ActioveCondition!! {0}", attr.Name)); break;
            }
        }
        SetTargetLevel(unitIndex, targetLevel);
    }

    public override void Init() {
        CheckUnitLevel();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if(m_satisfyCondition) {
            return;
        }

        if(msg != ActionEventMessage.UnitLevelUp) {
            return;
        }

        CheckUnitLevel();
    }

    private void CheckUnitLevel() {
        // Zero selects the any-unit mode, and it is also the value when UnitIndex is absent. For
        // example, Level 20 with units at 12 and 21 is met by the second unit. The loop keeps
        // scanning after a match, which does not change the result.
        if(m_unitIndex == 0) {
            List<int> unitList = UserInfo.Instance.teamData.LoadUnitList();
            for(int i = 0; i < unitList.Count; i++) {
                UnitSaveData unit = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitList[i]);
                if(unit.level >= m_level){
                    m_satisfyCondition = true;
                }
            }
        } else {
            UnitSaveData unit = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);
            // A named unit that is not on the team fails the null check and leaves the flag
            // unchanged.
            if(unit != null && unit.level >= m_level) {
                m_satisfyCondition = true;
            }
        }
    }

    public void SetTargetLevel(int unitIndex, int level) {
        m_unitIndex = unitIndex;
        m_level = level;
    }
}
