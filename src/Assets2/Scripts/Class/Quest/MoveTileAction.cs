/*
 * Makes the player click one battle tile. StartAction looks up the tile at the parsed indices,
 * gives it to the input manager as enableClickTile and highlights it. A ClickTile message with the
 * same indices clears enableClickTile and sets m_end. The next UpdateFrame releases the highlight
 * and completes.
 */
using UnityEngine;
using System.Xml;

public class MoveTileAction : QuestAction
{
    /// <summary>
    /// -1 stands for an index not given in the XML; GetTile then receives -1.
    /// </summary>
    int m_verticalIndex = -1;
    int m_horizontalIndex = -1;

    Tile m_targetTile;
    bool m_end;
    ClickButtonEffect m_effect;

    public MoveTileAction()
    {
    }

    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {
        int v = -1, h = -1;
        foreach (XmlAttribute attribute in node.Attributes)
        {
            switch (attribute.Name)
            {
                case "VerticalIndex":
                    // int.Parse throws on text that is not a whole number.
                    v = int.Parse(attribute.Value);
                    break;
                case "HorizontalIndex":
                    h = int.Parse(attribute.Value);
                    break;
                default:
                    {
                        Debug.Log(string.Format("Invalid Parse MoveTile Error! {0}", attribute.Name));
                        break;
                    }
            }
        }

        AddTileIndex(v, h);
    }

    public override void UpdateFrame()
    {
        if (!m_end)
        {
            return;
        }

        m_effect.Release();
        CompleteAction();
    }

    public override void StartAction()
    {
        m_end = false;
        m_targetTile = TileManager.Instance.GetTile(m_verticalIndex, m_horizontalIndex);
        BattleScene.Instance.m_inputManager.enableClickTile = m_targetTile;
        GameObject effectObject = ResourceManager.Instance.ClonePrefab("ClickButtonEffect");
        m_effect = effectObject.GetComponent<ClickButtonEffect>();
        m_effect.SetButton(m_targetTile);
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (msg != ActionEventMessage.ClickTile)
        {
            return;
        }
        int v = (int)paramList[0];
        int h = (int)paramList[1];
        // Both indices must match, so a target of (2,3) ignores a click at (2,4).
        if (v != m_verticalIndex)
        {
            return;
        }
        if (h != m_horizontalIndex)
        {
            return;
        }

        // Cleared at the click, while the highlight is released only in the next UpdateFrame.
        BattleScene.Instance.m_inputManager.enableClickTile = null;
        m_end = true;
    }

    public override string GetDetailExplain()
    {
        return string.Format("{0}, {1} Tile을 누르기를 기다리고 있습니다.", m_verticalIndex, m_horizontalIndex);
    }

    public void AddTileIndex(int verticalIndex, int horizontalIndex)
    {
        m_verticalIndex = verticalIndex;
        m_horizontalIndex = horizontalIndex;
    }

    /// <summary>
    /// Returns false, unlike the base class default of true.
    /// </summary>
    public override bool IsStopProcessByQuest()
    {
        return false;
    }
}
