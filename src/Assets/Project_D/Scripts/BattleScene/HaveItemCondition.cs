/*
 * Checks the inventory against a parsed list of requirements. Unlike the latching conditions, it
 * recomputes on every GainItem message, so the flag can turn false again. Requirements come in two
 * forms: minimum counts per ItemType kept in m_typeList, and specific items collected into a
 * RewardAssets. CheckSatisfyConditionYet skips the stored flag and asks the inventory directly.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class HaveItemCondition : ActiveCondition {
    private RewardAssets m_assets;

    Dictionary<ItemType, int> m_typeList = new Dictionary<ItemType, int>();

    public HaveItemCondition() {
    }

    public override void ParseCondition(XmlNode conditionNode) {       
        RewardAssets tempAsssets = new RewardAssets();
        for(int i = 0; i < conditionNode.ChildNodes.Count; i++){
            int num = 0;
            string itemIndex = string.Empty;
            ItemType type = ItemType.None;
            XmlNode node = conditionNode.ChildNodes[i];
            for(int j = 0; j < node.Attributes.Count; j++) {
                XmlAttribute attr = node.Attributes[j];
                switch (attr.Name) {
                    case "ItemIndex": itemIndex = attr.Value; break;
                    case "Type": type = (ItemType)System.Enum.Parse(typeof(ItemType), attr.Value); break;
                    case "Num": num = Int32.Parse(attr.Value); break;
                    default: Debug.Log(string.Format("Invalid ParseFirstClearReward {0}", attr.Name)); break;
                }
            }

            // A child with a Type attribute becomes a type requirement; otherwise its ItemIndex
            // name is converted and added to the asset set. A repeated Type makes Dictionary.Add
            // throw.
            if(type != ItemType.None) {
                AddItemType(type, num);
            } else {
                tempAsssets.AddItem(Util.ChangeFromItemNameToItemIndex(itemIndex), num);
            }
        }
        SetTargetItem(tempAsssets);
    }

    public override void Init() {
        m_satisfyCondition = CheckAssets();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if(msg != ActionEventMessage.GainItem) {
            return;
        }
        m_satisfyCondition = CheckAssets();
    }

    public override bool CheckSatisfyConditionYet() {
        return CheckAssets();
    }

    private bool CheckAssets() {
        // Any type requirement makes the type list decide on its own: every entry must be held,
        // and the specific-item set is never consulted. For example, a type entry A:2 together
        // with item X only checks for A.
        if(m_typeList.Count != 0) {
            Dictionary<ItemType, int>.Enumerator go = m_typeList.GetEnumerator();
            while(go.MoveNext()) {
                if(!UserInfo.Instance.invenData.IsHaveItem(go.Current.Key, go.Current.Value)) {
                    return false;
                }
            }
            return true;
        }

        if(!UserInfo.Instance.invenData.IsHaveItem(m_assets)) {
            return false;
        }

        return true;
    }

    public void SetTargetItem(RewardAssets assets) {
        m_assets = assets;
    }

    public void AddItemType(ItemType type, int num) {
        m_typeList.Add(type, num);
    }
}
