/*
 * Holds the shared progress state for one achievement. Init loads its script, finds the tier in
 * progress and its target count from saved data, then lets the subclass count current progress in
 * CheckSatisfy. Subclasses override OccurEventActionMessage to recount on their own event, and
 * GetAchivementId to give the platform achievement id. RecieveReward pays the current tier, saves
 * it, and either reports that the last tier is done or moves on to the next tier.
 */
using UnityEngine;

public class AchiveBase {

	/// <summary>
	/// Only subclasses set this, once currNum reaches targetNum; Reset clears it when a new tier
	/// starts.
	/// </summary>
	protected bool m_satisfyCondition;
	
	public AchiveScript achiveScript {get;set;}
	public int achiveArray {get;set;}
	public int currNum {get;set;}
	public int targetNum {get;set;}

	protected string m_clearTutorialId = "ACHIEVEMENT_ID_CLEAR_TUTORIAL";
	protected string m_joinStoryTeamId = "ACHIEVEMENT_ID_JOIN_STORY_TEAM";
	protected string m_meetMasuId = "ACHIEVEMENT_ID_MEET_MASU";
	protected string m_unlockJobId = "ACHIEVEMENT_ID_UNLOCK_JOB";
	protected string m_clearStoryId = "ACHIEVEMENT_ID_CLEAR_STORY";

	public virtual void Init(AchiveIndex index){
		achiveScript = ScriptManager.Instance.GetAchiveScript(index);
		Reset ();
		CheckSatisfy ();
	}

	public virtual void Release(){
	}

	private void Reset(){
		m_satisfyCondition = false;
		// The saved value is the last cleared tier, so adding 1 gives the tier in progress; a
		// saved -1 (nothing cleared, as the completion list treats it) gives tier 0.
		achiveArray = UserInfo.Instance.achivementData.LoadCompleteAchivement (achiveScript._achiveIndex) + 1;
		targetNum = achiveScript._listAchive [achiveArray]._num;
	}

	public virtual void OccurEventActionMessage(ActionEventMessage msg,params object[] paramList){
	}

	public virtual void CheckSatisfy(){
	}

	public virtual bool IsSatisfyCondition(){
		return m_satisfyCondition;
	}

	public virtual string GetExplain(){
		// The text key is the achievement index name plus Explain; placeholder {0} gets the target
		// and {1} the current count.
		string explain = ScriptManager.Instance.GetText (string.Format("{0}Explain",achiveScript._achiveIndex),false);
		return string.Format (explain,targetNum.ToString(),currNum.ToString ());
	}

	public bool RecieveReward(){
		// Read fresh from saved data so the reward paid matches the tier that SaveAchivement marks
		// below.
		int achiveArray = UserInfo.Instance.achivementData.LoadCompleteAchivement (achiveScript._achiveIndex) + 1;
		AchiveList list = achiveScript._listAchive [achiveArray];
		UserInfo.Instance.invenData.AddItem(list._clearReward);
		SoundManager.Instance.PlayActionSound("QuestComplete");
		UserInfo.Instance.achivementData.SaveAchivement (achiveScript._achiveIndex);
		GPGSManager.Instance.AchivementUnlock (GetAchivementId ());
		// Example: with 3 tiers and tier 2 just paid, 3 <= 3 returns true and the caller drops
		// this achievement; otherwise Reset moves on and CheckSatisfy recounts.
		if(achiveScript._listAchive.Count <= achiveArray +1){
			return true;
		}
		Reset ();
		CheckSatisfy ();
		return false;
	}

	public virtual string GetAchivementId(){
		return string.Empty;
	}
}
