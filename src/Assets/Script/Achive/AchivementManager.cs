/*
 * A scene singleton that builds one achievement object for each index that still has uncleared
 * tiers, forwards every action event to them, and shows the new button once any of them is
 * satisfied. Panels read the list and explanations from it and route reward claims through
 * RecieveReward, which drops an achievement after its final tier.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchivementManager : FFMonoBehaviour {

	private static AchivementManager instance;
	public static AchivementManager Instance
	{
		get
		{
			return instance;
		}
	}

	public UISprite m_newButton;
	/// <summary>
	/// Latches once the button is shown so Update stops scanning; only Refresh clears it.
	/// </summary>
	private bool m_showNew;
	private List<AchiveBase> m_achiveList = new List<AchiveBase>();

	public override void Awake ()
	{
		base.Awake ();
		instance = this;
		for (AchiveIndex achiveIndex = AchiveIndex.TutorialClear; achiveIndex < AchiveIndex.Max; achiveIndex ++) {
			int nextClearIndex = UserInfo.Instance.achivementData.LoadCompleteAchivement(achiveIndex) + 1;
			AchiveScript script = ScriptManager.Instance.GetAchiveScript (achiveIndex);
			// An index whose next tier lies past the end of its list is fully cleared and gets no
			// object.
			if(nextClearIndex >= script._listAchive.Count){
				continue;
			}
			AchiveBase achive = null;
			// The name passed is Achive plus the index name, e.g. AchiveTutorialClear for
			// TutorialClear.
			Util.CreateInstanceToString<AchiveBase>(ref achive,string.Format("Achive{0}",achiveIndex.ToString()));
			achive.Init(achiveIndex);
			m_achiveList.Add(achive);
			
		}
	}

	public void Update(){
		if (m_showNew) {
			return;
		}
		for (int i = 0; i < m_achiveList.Count; i++) {
			if(m_achiveList[i].IsSatisfyCondition ()){
				m_newButton.gameObject.SetActive(true);
				m_showNew = true;
			}
		}
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		for (int i = 0; i < m_achiveList.Count; i++) {
			m_achiveList[i].OccurEventActionMessage (msg,paramList);
		}
	}

	public void Refresh(){
		m_newButton.gameObject.SetActive (false);
		m_showNew = false;
	}

	public List<AchiveBase> GetAchivementList(){
		return m_achiveList;
	}

	public string GetExplain(AchiveIndex index){
		for (int i = 0; i < m_achiveList.Count; i++) {
			if(m_achiveList[i].achiveScript._achiveIndex != index){
				continue;
			}
			return m_achiveList[i].GetExplain();
		}
		return string.Empty;
	}

	public void RecieveReward(AchiveIndex index){
		for (int i = 0; i < m_achiveList.Count; i++) {
			if(m_achiveList[i].achiveScript._achiveIndex != index){
				continue;
			}
			// True means the final tier was paid, so the entry is removed; either way the loop
			// stops, as Awake adds at most one entry per index.
			if(m_achiveList[i].RecieveReward()){
				m_achiveList.RemoveAt(i);
				break;
			}
			break;
		}

	}
}
