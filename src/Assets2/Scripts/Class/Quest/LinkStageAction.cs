/*
 * Sends the player into a battle stage. StartAction stores the stage's script in the user's stage
 * data and spawns the loading prefab, targeting BattleScene. UpdateFrame completes the action once
 * no loader exists.
 */
using UnityEngine;
using System.Xml;

public class LinkStageAction : QuestAction
{
    int m_stageIndex;

    public LinkStageAction()
	{
	}
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		int stageIndex = 0;
		foreach (XmlAttribute attribute in node.Attributes)
		{
			switch (attribute.Name)
			{
			case "Index":
                // The stage name is converted to an index; a missing Index attribute leaves 0.
                stageIndex = Util.ChangeFromStageNameToStageIndex(attribute.Value);
				break;
			default:
			{
                Debug.Log(string.Format("Invalid Parse LinkStage Error! {0}", attribute.Name));
				break;
			}
			}
		}

        SetStageIndex(stageIndex);
	}

    public override void UpdateFrame()
    {
        // A non-null Loading.Instance means the load is still running; the action completes on the
        // first frame it is null.
        if (Loading.Instance != null)
        {
            return;
        }

        CompleteAction();
    }
	
	public override void StartAction()
	{
        StageScript stageScript = ScriptManager.Instance.GetStageScript(m_stageIndex);
        UserInfo.Instance.stageData.stageScript = stageScript;
        // Loading.Instance is dereferenced right after cloning, so the prefab must set it when
        // instantiated.
        ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
        Loading.Instance.loadingScene = "BattleScene";
	}

    public void SetStageIndex(int stageIndex)
    {
        m_stageIndex = stageIndex;
    }
}

/*
  <Phase Name="Phase11">
    <LinkStage Index="bona"/>
</Phase>
*/
