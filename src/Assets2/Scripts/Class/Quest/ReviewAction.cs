/*
 * Opens the review panel and completes when a ReviewEnd message arrives; QuestBase forwards
 * messages only to the current action, so a ReviewEnd sent earlier has no effect.
 */
using UnityEngine;

public class ReviewAction : QuestAction
{
    public ReviewAction()
	{
	}
	
	public override void StartAction()
	{
        TownScene.Instance.m_reviewPanel.OpenPanel();
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg != ActionEventMessage.ReviewEnd)
		{
			return;
		}
		
		CompleteAction();
	}
}

/*
  <Phase Name="Phase13">
    <Review/>
</Phase>
*/
