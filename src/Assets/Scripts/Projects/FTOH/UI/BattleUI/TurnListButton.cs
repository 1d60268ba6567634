/*
 * Shows one unit in the turn list. SetUnit picks the background and mark sprites by team and unit
 * type, and Refresh shows the unit's turn speed. SetNextTurn plays a scale tween; when it
 * finishes, NextTurnEnd sets the flag that IsNextTurnEndEffect reports and refreshes the button.
 */
using UnityEngine;

public class TurnListButton : MonoBehaviour 
{
	public UISprite		m_background;
	public UISprite		m_markSprite;
	public CustomLabel	m_nextTurn;
	
	public CustomButton	m_clickButton;

	private Unit		m_unit;
	
	private Vector3 		m_startPosition;
    private TweenScale	m_scale;
	private bool		m_endNextTurnEffect = false;

	void Start()
	{
		//트윈 가져옴
		m_scale = m_nextTurn.GetComponent<TweenScale>();
		// The tween stays off until SetNextTurn restarts it, and its finish callback is registered
		// only here.
		m_scale.enabled = false;

		//이벤트 연결
		EventDelegate.Add(m_scale.onFinished, NextTurnEnd);
	}

	//갱신
	public void Refresh()
	{
		// Once the unit's status is gone, the last shown speed stays.
		if(m_unit.unitStatus == null) return;

		m_clickButton.m_text.SetTextArgument("{0}", m_unit.unitStatus._currTurnSpeed);
	}

	//유닛 정보 설정
	public void SetUnit(Unit unit)
	{
		m_unit = unit;

		string unitType = string.Format("{0}", m_unit.unitStatus._unitScript._unitType);
		// Dog units reuse the Attacker marks; an enemy Dog gets EnemyAttackerMark.
		if(m_unit.unitStatus._unitScript._unitType == UnitType.Dog)
			unitType = "Attacker";

		//인간 배경, 마크 설정
		if(m_unit.GetTeamIndex() == TeamIndex.PLAYER)
		{
			m_background.spriteName = "IconNormalBack";
			m_markSprite.spriteName = string.Format("Player{0}Mark", unitType);
		}
		//NPC 배경, 마크 설정
		else if(m_unit.GetTeamIndex() == TeamIndex.NPC)
		{
			m_background.spriteName = "IconRareBack";
			m_markSprite.spriteName = string.Format("Npc{0}Mark", unitType);
		}
		//적 배경, 마크 설정
		else
		{
			// Any team other than PLAYER or NPC gets the enemy background and mark.
			m_background.spriteName = "IconUniqueBack";
			m_markSprite.spriteName = string.Format("Enemy{0}Mark", unitType);
		}

		//유닛 이미지 
		m_clickButton.m_background.spriteName = Util.FindEvolutionImage(m_unit.unitStatus._unitScript, m_unit.unitStatus._unitGrade);
	}

	public Vector3 startPosition
	{
	    get
		{
	        return m_startPosition;
	    }

	    set 
		{
	        m_startPosition = value;
	    }
	}

	//유닛으로 이동 및 정보 출력
	void BattleTurnListClick()
	{
		//입력
		BattleScene.Instance.ConfirmCancel();

		//타겟을 지정한 후 유저 정보를 표시한다.
		BattleCamera.Instance.SelectObject(m_unit);
		BattleInfoPanel.Instance.SetTarget(m_unit);
	}

	//다음 턴 정보 설정
	public void SetNextTurn(float turn = 0)
	{
		//초기화
		if(turn == 0)
			m_nextTurn.SetText(string.Empty);
		//설정
		else
		{
			m_scale.enabled = true;
			m_scale.ResetToBeginning();
			// The flag is cleared here and set again when the tween finishes; a turn of 0 only
			// clears the label and leaves the flag unchanged.
			m_endNextTurnEffect = false;
			m_scale.PlayForward();

			m_nextTurn.SetTextArgument("{0}", turn);
		}
	}

	public void NextTurnEnd()
	{
		m_endNextTurnEffect = true;

		//갱신
		Refresh();
	}

	public bool IsNextTurnEndEffect()
	{
		return m_endNextTurnEffect;
	}

	public Unit unit 
	{
		get { return m_unit;}
		set { m_unit = value;}
	}
}
