/*
 * Latches true once the player unit's saved level reaches the parsed Level. Besides checking at
 * Init and on CompleteStage messages, it also checks every frame through UpdateFrame, so a level
 * gain from any source is noticed within a frame.
 */
using System;
using UnityEngine;
using System.Xml;

public class PlayerLevelCondition : ActiveCondition {    
    private int m_level;

    public PlayerLevelCondition() {
    }

    public override void ParseCondition(XmlNode conditionNode) { 
        int targetLevel = 0;
        foreach (XmlAttribute attr in conditionNode.Attributes) { 
            switch (attr.Name) {                
                case "Level":  targetLevel = Int32.Parse(attr.Value); break;
                default: Debug.Log(string.Format("Invalid ActioveCondition!! {0}", attr.Name)); break;
            }
        }
        SetTargetLevel(targetLevel);
    }

    public override void Init() {
        CheckPlayerLevel();
    }

    public override void UpdateFrame() {
        if(m_satisfyCondition) {
            return;
        }

        CheckPlayerLevel();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if(m_satisfyCondition) {
            return;
        }

        if(msg != ActionEventMessage.CompleteStage) {
            return;
        }

        CheckPlayerLevel();
    }

    private void CheckPlayerLevel() {
        // The threshold is inclusive, so Level 10 is met at level 10. A missing Level attribute
        // leaves the target at 0, which any non-negative level meets.
        if(UserInfo.Instance.teamData.GetPlayerUnitSaveData().level < m_level) {
            return;
        }

        m_satisfyCondition = true;
    }  

    public void SetTargetLevel(int level) {
        m_level = level;
    }
}
