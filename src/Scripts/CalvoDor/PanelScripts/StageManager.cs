using UnityEngine;

/// <summary>
/// Builds the stage map by following the stage chain and reveals stages as earlier ones are
/// completed.
/// </summary>
public class StageManager : FFMonoBehaviour {

	private static StageManager instance;
	public static StageManager Instance { get { return instance; } }
	
	public GameObject m_stageGrid;
	public UIPanel m_stagePanel;
	
	private float m_gapX = 130f;							// 스테이지 x 간격
	private float m_gapY = 130f;							// 스테이지 y 간격
	private float m_addGapY = 30f;							// 추가 간격
	
	//------------------------------
	public override void Awake()
	{
		base.Awake();
		// Unlike StageInfoPanel, the last instance to wake replaces the singleton.
		instance = this;
		
		// 최대 키 해상도 설정
		Vector4 v = m_stagePanel.clipRange;
		float ratio = 1f;
		// Clip height is scaled only when Util.IsOverResoultion is false, by height over width
		// relative to the reference ratio. E.g. a screen 1280 high and 720 wide gives 1.7778 /
		// 1.7066667, about 1.04.
		if (!Util.IsOverResoultion()) {
			float orgMax = 1.7066667f;
			float currMax = (float)Screen.height / (float)Screen.width;
			ratio = currMax / orgMax;		// 작은 비율
		}
		v.w *= ratio;
		m_stagePanel.clipRange = v;
		
		// 이전에 진행했던 스테이지 정보를 로딩!!! 현재 맵, 배치, 몇회 참여한지 초기화
		UserInfo.Instance.LoadCurrStage();
	}

	void Update()
	{
	}
	
	//--------------------------------------
	// 지금까지 수련한 스테이지 정보를 토대로 맵을 갱신!!
	public void RefreshStage()
	{
		// Reveals stages in grid order and stops at the first locked one. Later stages keep the
		// inactive state SettingStage gave them.
		for(int i=0; i<m_stageGrid.transform.childCount; i++) {
			
			Stage stage = m_stageGrid.transform.GetChild(i).GetComponent<Stage>();
			if (stage == null)
				continue;
			
			// 0번째 수련장은, Base 5 를 깻을시에 표시된다.
			if (i == 0) {
				// The first stage opens once BattleBasic5 is complete.
				int baseStageIndex = Util.ChangeFromStageNameToStageIndex("BattleBasic5");
				if (UserInfo.Instance.stageData.IsCompleteStage(baseStageIndex) == false) 
					break;

				stage.gameObject.SetActive(true);
				stage.RefreshInfo();
			}
			// 나머지 수련장은 전 수련장 깼을때 표시된다.
			else {
				// Each later stage needs the previous grid child's stage to be complete.
				Stage preStage = m_stageGrid.transform.GetChild(i-1).GetComponent<Stage>();
				if (UserInfo.Instance.stageData.IsCompleteStage(preStage.GetDungeonInfo()._stageIndex) == false) 
					break;
				
				stage.gameObject.SetActive(true);
				stage.RefreshInfo();		
			}
		}
	}
	
	//-------------------------------------------
	// 스테이지를 배치시킨다. 5men 의 위치 때문에, 일단 수동 배치하자.
	public void SettingStage()
	{
		// 일단 밑에 편집 되어있는 객체 전부 Destory
		for(int i=m_stageGrid.transform.childCount-1; i>=0; i--)
			DestroyImmediate(m_stageGrid.transform.GetChild(i).gameObject);
		// 남은 자식들 분리!!
		m_stageGrid.transform.DetachChildren();

		// The grid is empty now, so idx equals the child index RefreshStage later walks.
		int idx = 0;
		
		
		// The chain starts at Stage1, with BattleBasic5 as its predecessor, and follows
		// _nextStageIndex until it reaches 0.
		StageScript script = ScriptManager.Instance.GetStageScript(Util.ChangeFromStageNameToStageIndex("Stage1"));
		StageScript preScript = ScriptManager.Instance.GetStageScript(Util.ChangeFromStageNameToStageIndex("BattleBasic5"));
		while(true) {
			GameObject go = ResourceManager.Instance.ClonePrefab("Stage");
			go.transform.parent = m_stageGrid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			Stage stage = go.GetComponent<Stage>();

			stage.SetStage(preScript, script);

			// 처음에는 안보이게!!!
			stage.gameObject.SetActive(false);
			
			// 각 스테이지 위치 선정!!!!!
			Vector3 pos;
			pos = new Vector3();
			
			// x snakes across three columns in a six-step cycle: -gap, 0, +gap, +gap, 0, -gap.
			if (idx % 2 == 0) {
				if(idx % 3 == 0) {
					pos.x = -m_gapX;
				} else if(idx % 3 == 1) {
					pos.x = 0;
				} else {
					pos.x = m_gapX;
				}
			}
			else {
				if(idx % 3 == 0) {
					pos.x = m_gapX;
				} else if(idx % 3 == 1) {
					pos.x = 0;
				} else {
					pos.x = -m_gapX;
				}
			}

			int rowIdx = (int)(idx / 3);
			// y rises 130 per row of three plus 30 per stage, e.g. idx 3 sits at 130 + 90 = 220.
			pos.y = m_gapY * rowIdx + m_addGapY*idx;

			go.transform.localPosition = pos;
			idx ++;
			
			// 다음 배치가 존재하지 않으면 나간다!!
			if (script._nextStageIndex == 0)
				break;
			
			// 다음 배치가 존재하면 이동,,
			preScript = script;
			script = ScriptManager.Instance.GetStageScript(script._nextStageIndex);

		}
		
		// All stages start hidden, so unlocked ones are revealed right after building.
		RefreshStage();
	}

	//----------------------------------------
	// 현재 선택된 배치 다음 배치를 리턴!!!
	public Stage GetNextStage(int nextStageIndex)
	{
		// Returns null when no stage has this index.
		for(int i=0; i<m_stageGrid.transform.childCount; i++) {
			Stage curr = m_stageGrid.transform.GetChild(i).gameObject.GetComponent<Stage>();
			if (curr.GetDungeonInfo()._stageIndex == nextStageIndex)
				return curr;
		}
		return null;
	}
}
