/*
 * Quest action that parses Victory and Lose child nodes into end-of-game condition objects and
 * registers them with the battle scene when started. It finishes either at once or after the
 * condition panel has been shown and hidden. Parsing builds each condition from its type and up to
 * three raw string parameters. StartAction hands every victory and lose condition to BattleScene,
 * and UpdateFrame waits on the panel's hide effect.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class AddEndConditionAction : QuestAction {
    List<GameEndCondition> m_victoryList = new List<GameEndCondition>();
    List<GameEndCondition> m_loseList = new List<GameEndCondition>();

    public AddEndConditionAction() {
    }

    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName) {
        foreach(XmlNode n in node.ChildNodes) {
            bool victory = false;
            GameEndConditionType type = GameEndConditionType.None;
            // Three slots hold the Param1 to Param3 attribute strings unparsed. Missing ones stay
            // null, and each condition's Init interprets them.
            object[] param = new object[3];

            switch(n.Name) {
                case "Victory":
                    victory = true;
                    foreach(XmlAttribute attr in n.Attributes) {
                        switch(attr.Name) {
                            case "ConditionType": type = (GameEndConditionType)System.Enum.Parse(typeof(GameEndConditionType), attr.Value); break;
                            case "Param1": param[0] = attr.Value; break;
                            case "Param2": param[1] = attr.Value; break;
                            case "Param3": param[2] = attr.Value; break;  
                            default: Debug.Log(string.Format("Invalid Parse AddEndCondition Error! {0}", attr.Name)); break;
                        }
                    }                    
                    break;
                // Lose nodes leave victory false, so the condition goes to the lose list.
                case "Lose":
                    foreach(XmlAttribute attr in n.Attributes) {
                        switch(attr.Name) {
                            case "ConditionType": type = (GameEndConditionType)System.Enum.Parse(typeof(GameEndConditionType), attr.Value); break;
                            case "Param1": param[0] = attr.Value; break;
                            case "Param2": param[1] = attr.Value; break;
                            case "Param3": param[2] = attr.Value; break;
                            default: Debug.Log(string.Format("Invalid Parse AddEndCondition Error! {0}", attr.Name)); break;
                        }
                    }
                    break;
                default:
                    Debug.Log(string.Format("Invalid Parse Divergence Error! {0}", n.Name));
                    break;
            }

            // Runs for every child node, including ones that fell to the default case, which reach
            // here with type None.
            GameEndCondition condition = Util.CreateGameEndConditionClass(type);
            condition.Init(param);
            AddCondition(victory, condition);
        }
    }

    public override void UpdateFrame() {
        if(BattleScene.Instance.m_endConditionPanel.IsCompleteHideEffect()) {
            CompleteAction();
        }
    }

    public override void StartAction() {
        for(int i = 0; i < m_victoryList.Count; i++) {
            BattleScene.Instance.AddVictoryCondition(m_victoryList[i]);
        }

        for(int i = 0; i < m_loseList.Count; i++) {
            BattleScene.Instance.AddLoseCondition(m_loseList[i]);
        }

        // Auto battle and automated test runs skip the panel and complete at once. Otherwise the
        // panel opens, and UpdateFrame completes the action once its hide effect ends.
        if(BattleScene.Instance && BattleScene.Instance.IsAutoBattle()) {
            CompleteAction();
        } else if(AutoTestManager.Instance) {
            CompleteAction();
        } else {
            BattleScene.Instance.m_endConditionPanel.OpenPanel(true);
        }
    }

    public void AddCondition(bool victory, GameEndCondition condition) {
        if(victory) {
            m_victoryList.Add(condition);
        } else {
            m_loseList.Add(condition);
        }
    }
}
