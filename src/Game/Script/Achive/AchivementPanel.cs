/*
 * Shows achievements in two tabs: current rows come from the manager's live list, completed rows
 * from every index with at least one saved tier. Each Refresh rebuilds the grid and clears the
 * detail area. Clicking a row fills title, reward and explanation, and a current row enables the
 * reward button only if it was satisfied when built. Claims go through the manager and rebuild the
 * list, and closing clears the manager's new button.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchivementPanel : GuiPanel {

	public enum ShowAchivementType{
		CurrentList,
		CompleteList
	}

	public ShowAchivementType m_showType;
	public CustomLabel m_titleLabel;
	public RewardAssetsPanel m_rewardPanel;
	public CustomLabel m_explainLabel;
	private AchivementList m_clickList;
	public CustomButton m_recieveRewardButton;

	public SelectCustomButton m_achiveListButton;
	public SelectCustomButton m_completeListButton;

	public UIGrid m_achivementGrid;
	public UIPanel m_dragPanel;

	public UISprite m_clearSprite;

	/// <summary>
	/// Made once and handed to every rebuilt row.
	/// </summary>
	private DelegateClickAchivementList m_currListClick;
	private DelegateClickAchivementList m_completeListClick;

	public void OpenPanel(){
		ShowPanel ();
		if (m_currListClick == null) {
			m_currListClick = new DelegateClickAchivementList(this.CurrListClick);		
		}
		if (m_completeListClick == null) {
			m_completeListClick = new DelegateClickAchivementList(this.CompleteListClick);		
		}
		// Forget a row selected in an earlier opening, since Refresh rebuilds the rows.
		m_clickList = null;
		ClickCurrentList ();
	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();
	}

	public void Refresh(){
		// Clears rows, reward icons, scroll position and texts before filling the chosen tab; the
		// reward button and clear mark start off.
		Util.RemoveGridChild (m_achivementGrid);
		m_rewardPanel.RemoveAssets ();
		Util.ResetDragPanelPosition(m_dragPanel);
		m_titleLabel.SetText (string.Empty);
		m_explainLabel.SetText (string.Empty);
		switch (m_showType) {
		case ShowAchivementType.CurrentList:
			ShowCurrList();
			break;
		case ShowAchivementType.CompleteList:
			ShowCompleteList();
			break;
		}
		m_achivementGrid.repositionNow = true;
		m_recieveRewardButton.SetEnable (false);
		m_clearSprite.gameObject.SetActive (false);
	}

	public void ShowCurrList(){
		List<AchiveBase> achiveList = AchivementManager.Instance.GetAchivementList ();
		for (int i = 0;  i< achiveList.Count; i++) {
			GameObject prefab = ResourceManager.Instance.ClonePrefab("AchivementList");
			AchivementList list = prefab.GetComponent<AchivementList> ();
			// The satisfied flag is taken now and only changes on the next Refresh.
			list.SetAchivement(m_currListClick,achiveList[i].achiveScript._achiveIndex,achiveList[i].IsSatisfyCondition());
			Util.AddGridChild(prefab,m_achivementGrid);
		}
	}

	public void ShowCompleteList(){
		for (AchiveIndex achiveIndex = AchiveIndex.TutorialClear; achiveIndex < AchiveIndex.Max; achiveIndex ++) {
			int completeArray = UserInfo.Instance.achivementData.LoadCompleteAchivement (achiveIndex);
			// -1 means no tier of this achievement has been cleared yet.
			if(completeArray == -1){
				continue;
			}
			GameObject prefab = ResourceManager.Instance.ClonePrefab("AchivementList");
			AchivementList list = prefab.GetComponent<AchivementList> ();
			// Completed rows pass false, so they never show the complete mark.
			list.SetAchivement(m_completeListClick,achiveIndex,false);
			Util.AddGridChild(prefab,m_achivementGrid);
		}
	}

	public void CurrListClick(AchivementList clickQuestList){
		if (m_clickList != null) {
			m_clickList.ShowSelect(false);
		}
		m_clickList = clickQuestList;
		m_clickList.ShowSelect(true);
		AchiveScript script = ScriptManager.Instance.GetAchiveScript (clickQuestList.m_achiveIndex);
		// Shows the tier in progress, one past the last cleared tier.
		int currClearArray = UserInfo.Instance.achivementData.LoadCompleteAchivement (script._achiveIndex) + 1;
		AchiveList list = script._listAchive[currClearArray];
		m_titleLabel.SetText (ScriptManager.Instance.GetText(script._achiveIndex.ToString (),false));
		m_rewardPanel.SetAssets (list._clearReward);
		m_explainLabel.SetText (AchivementManager.Instance.GetExplain (script._achiveIndex));
		if (clickQuestList.m_satisfy) {
			m_recieveRewardButton.SetEnable (true);	
		} else {
			m_recieveRewardButton.SetEnable (false);		
		}
	}

	public void CompleteListClick(AchivementList clickQuestList){
		if (m_clickList != null) {
			m_clickList.ShowSelect(false);
		}
		m_clickList = clickQuestList;
		m_clickList.ShowSelect(true);
		AchiveScript script = ScriptManager.Instance.GetAchiveScript (clickQuestList.m_achiveIndex);
		// This tab shows the last cleared tier itself; the cap keeps the index inside the tier
		// list.
		int currClearArray = UserInfo.Instance.achivementData.LoadCompleteAchivement (script._achiveIndex);
		if (currClearArray >= script._listAchive.Count) {
			currClearArray = script._listAchive.Count - 1;
		}
		AchiveList list = script._listAchive[currClearArray];
		m_titleLabel.SetText (ScriptManager.Instance.GetText(script._achiveIndex.ToString (),false));
		m_rewardPanel.SetAssets (list._clearReward);
		string explain = ScriptManager.Instance.GetText (string.Format("{0}Explain",script._achiveIndex.ToString ()),false);
		// Both placeholders get the tier target, so the text reads as fully reached, e.g. 10 and
		// 10.
		m_explainLabel.SetText (string.Format(explain,list._num,list._num));
		m_clearSprite.gameObject.SetActive (true);
		m_recieveRewardButton.SetEnable (false);		
	}

	public void AchivementRecieveReward(){
		// Expects a selected row; the reward button only enables after a click on a satisfied
		// current row.
		AchivementManager.Instance.RecieveReward (m_clickList.m_achiveIndex);
		Refresh ();
	}

	public void AchivementExit(){
		AchivementManager.Instance.Refresh ();
		ClosePanel ();
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		// Rebuilds only on the quest-reward message.
		if (msg != ActionEventMessage.RecieveQuestReward) {
			return;		
		}
		Refresh ();
	}

	/// <summary>
	/// Each tab switch updates both tab highlights and rebuilds through Refresh.
	/// </summary>
	public void ClickCurrentList(){
		m_achiveListButton.ShowSelect (true);
		m_completeListButton.ShowSelect (false);
		m_showType = ShowAchivementType.CurrentList;
		Refresh ();
	}
	public void ClickCompleteList(){
		m_achiveListButton.ShowSelect (false);
		m_completeListButton.ShowSelect (true);
		m_showType = ShowAchivementType.CompleteList;
		Refresh ();
	}
}
