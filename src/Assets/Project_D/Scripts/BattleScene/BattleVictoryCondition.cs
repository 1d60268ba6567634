/*
 * Latches true the first time an EndBattle message arrives whose first parameter is true, so it
 * expects EndBattle to carry a boxed bool victory flag at index 0.
 */
using UnityEngine;

public class BattleVictoryCondition : ActiveCondition {
    public BattleVictoryCondition() {
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if(m_satisfyCondition) {
            return;
        }

        if(msg != ActionEventMessage.EndBattle) {
            return;
        }

        bool victory = (bool)paramList[0];
        if(!victory) {
            return;
        }

        m_satisfyCondition = true;
    }
}
