/*
 * Queues units and spawns them one at a time. Spawn triggers (GenBase) receive UpdateFrame and
 * action messages here and push GenInfo entries through AddActiveGen. UpdateFrame turns that queue
 * into units and blocks UI clicks until the queue is empty. IsActiveGenManager tells the battle
 * states whether spawning is still running.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenManager : FFMonoBehaviour
{
	static GenManager instance;

	List<GenInfo> m_activeGenList = new List<GenInfo>();
	List<GenBase> m_genBaseList = new List<GenBase>();
	/// <summary>
	/// Triggers to drop are collected here and removed at the start of the next UpdateFrame, so a
	/// trigger can remove itself while the trigger list is being looped over.
	/// </summary>
	List<GenBase> m_removeBaseList = new List<GenBase>();
	bool m_activeGen;
    bool m_startGen;
    /// <summary>
    /// Wait after each spawn: 0.5 at first and after entries with a nonzero _startFrame, 0.05 once
    /// any wait has ended.
    /// </summary>
    float m_genTime = 0.5f;

	public static GenManager Instance
	{
		get
		{
			return instance;
		}
	}

	public override void Awake()
	{
		base.Awake();

		instance = this;
	}	

	public void UpdateFrame()
	{	
		for (int i = 0; i < m_removeBaseList.Count; ++i)
		{
			m_genBaseList.Remove(m_removeBaseList[i]);
		}

		m_removeBaseList.Clear();
		
		for (int i = 0; i < m_genBaseList.Count; ++i)
		{
			m_genBaseList[i].UpdateFrame();
		}

		if (!m_activeGen)
		{
			if (m_activeGenList.Count != 0)
			{
				m_activeGen = true;
				UIControllManager.Instance.BlockClick(true, string.Empty);
			}

			return;
		}

        // Trace with two queued entries whose _startFrame is 0. One frame activates, the next
        // spawns the first, and 0.5 s later the wait ends with one entry left. The next frame
        // spawns that entry, and 0.05 s later the empty queue unblocks clicks.
        if (m_startGen) // 몹을 생성시키는 상태중.
        {
            m_genTime -= Time.deltaTime;

            if (m_genTime <= 0.0f)
            {
                m_genTime = 0.05f;
                m_startGen = false;

                if (m_activeGenList.Count == 0)
                {
                    m_activeGen = false;
                    UIControllManager.Instance.BlockClick(false, string.Empty);
                }
            }
			
			return;
		}

		// 처리.
		Unit unit = BattleScene.Instance.SettingGenUnit(m_activeGenList[0]);

		if (unit.GetTeamIndex() == TeamIndex.PLAYER)
		{
			ObjectManager.Instance.AddNumPlayerTeam(1);
		}

		if (m_activeGenList[0]._startFrame != 0)
		{
			BattleCamera.Instance.SelectObject(unit);
			m_genTime = 0.5f;
		}

		m_startGen = true;
		m_activeGenList.RemoveAt(0);
	}

	public bool IsActiveGenManager()
	{
		return m_activeGen;
	}
	
	public void AddGenByTurn(GenInfo genInfo)
	{
		GenTurn genTurn = new GenTurn();
		genTurn.SetGenInfo(genInfo);

		m_genBaseList.Add(genTurn);
	}

	public void AddGenByUnlimit(GenInfo genInfo, ActionEventMessage msg)
	{
		GenUnlimitActionEvent genUnlimit = new GenUnlimitActionEvent();
		genUnlimit.SetGenInfo(genInfo, msg);
		
		m_genBaseList.Add(genUnlimit);
	}

	public void AddActiveGen(GenInfo info)
	{
		m_activeGenList.Add(info);
	}
	
	public void RemoveGenBase(GenBase genBase)
	{
		m_removeBaseList.Add(genBase);
	}
	
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		for (int i = 0; i < m_genBaseList.Count; ++i)
		{
			m_genBaseList[i].OccurEventActionMessage(msg, paramList);
		}
	}

	public int GetNumGen()
	{
		return m_genBaseList.Count;
	}
}
