/*
 * Builds a QuestBase from a quest's XML text. It looks up the QuestScript by index, loads
 * GameData/Quest/<index name> from Resources, and walks the children of ROOT. ActiveCondition
 * children become condition objects, and each Phase's children become actions, created by type
 * name from the element name plus "Condition" or "Action". Returns null if either the script or
 * the text asset is missing.
 */
using UnityEngine;
using System.Xml;

public class QuestParser
{
    /// <summary>
    /// Set to 0 for each quest loaded; nothing shown here raises it.
    /// </summary>
    public static int numChat { get; set; }

    public static QuestBase LoadQuest(int questIndex)
    {
        QuestScript questScript = ScriptManager.Instance.GetQuestScript(questIndex);
        if (questScript == null)
        {
            return null;
        }

        TextAsset textAsset = Resources.Load(string.Format("GameData/Quest/{0}", questScript._questIndexName)) as TextAsset;
        if (textAsset == null)
        {
            Debug.Log(string.Format("{0}.xml file is null!!", questScript._questIndexName));
            return null;
        }
        
        XmlDocument questDocument = new XmlDocument();
        // A null resolver stops XmlDocument from fetching external resources, such as DTDs, that
        // the text references.
        questDocument.XmlResolver = null;
        questDocument.LoadXml(textAsset.text);
        // The document needs a top-level ROOT element; rootNode is used without a null check.
        XmlNode rootNode = questDocument.SelectSingleNode("ROOT");
        numChat = 0;
        QuestBase questBase = new QuestBase();
        questBase.Init(questScript._questName, questScript._questIndexName);
        questBase.SetQuestInfo(questScript);
        ParseRootNode(questBase, rootNode.ChildNodes);

        return questBase;
    }

    public static void ParseRootNode(QuestParent questBase, XmlNodeList list)
    {
        foreach (XmlNode node in list)
        {
            if (node.Name == "ActiveCondition")
            {
                ParseActiveCondition(questBase, node.ChildNodes);
            }
            else if (node.Name == "Phase")
            {
                // Without a Name attribute, the phase's actions are stored under an empty name.
                string phaseName = string.Empty;
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.Name)
                    {
                        case "Name":
                            phaseName = attribute.Value;
                            break;
                        default:
                            {
                                Debug.Log(string.Format("Invalid Phase!! {0}", attribute.Name));
                                break;
                            }
                    }
                }

                foreach (XmlNode phaseChildNode in node.ChildNodes)
                {
                    ParseChildNode(phaseChildNode, questBase, phaseName);
                }
            }
            else
            {
                Debug.Log(string.Format("Invalid Quest!! {0}{1}", questBase.questName, node.Name));
            }
        }
    }

    public static void ParseActiveCondition(QuestParent questBase, XmlNodeList list)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            XmlNode node = list[i];
            // Node names containing '#' belong to XML text, whitespace and comment nodes, which
            // are skipped.
            if (node.Name.IndexOf("#") != -1)
            {
                continue;
            }
            ActiveCondition activeCondition = null;
            // The class name comes from the element name, so an element named X becomes an
            // instance of XCondition.
            Util.CreateInstanceToString<ActiveCondition>(ref activeCondition, string.Format("{0}{1}", node.Name, "Condition"));
            activeCondition.ParseCondition(node);
            activeCondition.Init();
            questBase.AddActiveCondition(activeCondition);
        }
    }

    public static void ParseChildNode(XmlNode node, QuestParent questBase, string phaseName)
    {
        if (node.Name.IndexOf("#") != -1)
        {
            return;
        }

        QuestAction questAction = null;
        // For example, an InvenButton element creates an InvenButtonAction. Init runs before
        // ParseAction so the parent is set, and AddQuestAction runs last, so actions are appended
        // in document order within their phase.
        Util.CreateInstanceToString<QuestAction>(ref questAction, string.Format("{0}{1}", node.Name, "Action"));
        questAction.Init(questBase);
        questAction.ParseAction(node, questBase, phaseName);
        questBase.AddQuestAction(phaseName, questAction);
    }
}
