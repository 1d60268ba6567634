/*
 * One stage node on the world map. SetStage stores this stage and the one before it, names the
 * GameObject after the stage and calls RefreshInfo. RefreshInfo marks the node cleared only when
 * both the previous stage and this one are complete, shows one star per difficulty whose clear
 * reward was received, and looks up the next stage. Start uses the cleared flag to draw an arrow
 * toward the next node, and a click enters either difficulty selection or the stage info panel.
 */
using UnityEngine;

public class Stage : FFMonoBehaviour
{
    private bool m_clearStage = false;

    private StageScript m_stageScript;
    private StageScript m_prevStageScript;

    public UILabel m_name;
    public CustomButton m_stageButton;
    private Stage m_nextStage;
    public StageArrow m_arrow;
    public UISprite [] m_difficultStar = new UISprite[5];

    // Use this for initialization
    public void Start()
    {
        // The arrow shows only from a cleared node that has a next stage. It is a chain when the
        // next node is cleared too, and an animated arrow otherwise.
        if (m_nextStage && m_clearStage == true)
        {
            if (m_nextStage.IsClearStagr() == true)
            {
                m_arrow.SetClear();
            }
            else
            {
                m_arrow.SetChallange();
            }

            m_arrow.gameObject.SetActive(true);
            Vector3 originVector = new Vector3(1, 0, 0);
            // The angle runs from the +x axis to the unit direction of the next node and rotates
            // the arrow about z.
            Vector3 diffVector = m_nextStage.transform.localPosition - this.transform.localPosition;
            diffVector.Normalize();
            double angle = Util.GetDegreeBetweenTwoVectors(originVector, diffVector);
            m_arrow.transform.localRotation = Quaternion.Euler(0, 0, (float)angle);
        }
        else
        {
            m_arrow.gameObject.SetActive(false);
        }
    }
	
	public void SetStage(StageScript prevStage , StageScript info)
    {
        m_prevStageScript = prevStage;
        m_stageScript = info;
        name = m_stageScript._stageIndexName;	// the stage's button is found by its stage
        m_name.text = m_stageScript._stageName;

        RefreshInfo();
    }

    public void StageEnter()
    {
        // Once the clear reward for the current difficulty is received, the player picks a
        // difficulty first; otherwise the info panel opens directly.
        if (UserInfo.Instance.stageData.IsRecieveClearReward(m_stageScript._stageIndex, ChanceManager.Instance.m_difficult) == true)
        {
            TownScene.Instance.m_stageDifficultPanel.OpenPanel(m_stageScript);
        }
        else
        {
            TownScene.Instance.m_stageInfoPanel.OpenPanel(m_stageScript);
        }
    }
    public void RefreshInfo()
    {
        if (UserInfo.Instance.stageData.IsCompleteStage(m_prevStageScript._stageIndex) && UserInfo.Instance.stageData.IsCompleteStage(m_stageScript._stageIndex))
        {
            m_clearStage = true;
            // Star j matches the StageDifficult value j.
            for (int j = 0; j < m_difficultStar.Length; ++j)
            {
                if (UserInfo.Instance.stageData.IsRecieveClearReward(m_stageScript._stageIndex, (StageDifficult)j) == true)
                {
                    m_difficultStar[j].gameObject.SetActive(true);
                }
                else
                {
                    m_difficultStar[j].gameObject.SetActive(false);
                }
            }
        }

        // The next stage is looked up even for uncleared nodes, but Start uses it only when this
        // node is cleared.
        m_nextStage = StageManager.Instance.GetNextStage(m_stageScript._nextStageIndex);
    }

    public StageScript GetDungeonInfo()
    {
        return m_stageScript;
    }
    public bool IsClearStagr()
    {
        return m_clearStage;
    }
}
