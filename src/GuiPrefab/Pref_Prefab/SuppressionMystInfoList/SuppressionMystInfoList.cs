/*
 * One row in the suppression list, showing a stage name and difficulty buttons. Each difficulty
 * handler sets ChanceManager's dungeon difficulty, records this row's slot index in stageData, and
 * opens the stage info panel for the stored stage script.
 */
using UnityEngine;

public class SuppressionMystInfoList : MonoBehaviour {


    public int m_arrayIndex;
     private StageScript m_stageScript;
    public CustomLabel m_nameLabel;
    public CustomButton[] m_difficultButtonList = new CustomButton[5];
	public void SetStageScript(int arrayIndex, StageScript stageScript)
	{
        m_stageScript = stageScript;
        m_arrayIndex = arrayIndex;
        name = m_stageScript._stageIndexName;	// the entry is found by its stage
        m_nameLabel.SetText(m_stageScript._stageName);
        // Button i is enabled when the clear reward for difficulty i - 1 was received, e.g. button
        // 2 checks (StageDifficult)1; button 0 is never changed here.
        for (int i = 1; i < (int)m_difficultButtonList.Length; i++)
        {
            if (UserInfo.Instance.stageData.IsRecieveClearReward(m_stageScript._stageIndex,(StageDifficult) (i -1)))
            {
                m_difficultButtonList[i].SetEnable(true);
            }
            else {
                m_difficultButtonList[i].SetEnable(false);
            }
        }
	}
	 public void DifficultNormal()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Normal);
        StartSuppresstion();
    }
    public void DifficultHard()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hard);
        StartSuppresstion();
    }
    public void DifficultHell()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hell);
        StartSuppresstion();
    }
    public void DifficultImpossible()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Impossible);
        StartSuppresstion();
    }
    public void DifficultOhMyGod()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.OhMyGod);
        StartSuppresstion();
           
    }
    private void StartSuppresstion() {

        // Records which mystStageList slot this row came from before the stage panel opens.
        UserInfo.Instance.stageData.mystStageArrayIndex = m_arrayIndex;

        TownScene.Instance.m_stageInfoPanel.OpenPanel(m_stageScript);
    }

}
