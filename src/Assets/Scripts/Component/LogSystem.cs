/*
 * Keeps a rolling list of recent log lines and shows them on a label cloned from the Log prefab
 * under the UI root's Camera/Center anchor. Log appends a line and redraws the label. Update
 * creates the label lazily while lines are waiting, and clears both the list and the label once
 * m_currTime reaches m_targetTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogSystem : FFMonoBehaviour 
{
	// 로그 남길 리스트.
	private List<string>	m_logList = new List<string>();

	private static LogSystem instance;
	public static LogSystem Instance
	{
		get
		{
			return instance;
		}
	}

	float		m_currTime			= 0f;
	float		m_targetTime		= 10f;

	public UILabel	m_log	= null;
	GameObject	m_logPanel	= null;

	public override void Awake ()
	{
		base.Awake();
		instance = this;
	}

	public void Refesh()
	{
		OutputLog();
	}

	public void Update()
	{
		// 출력할 로그가 없으면 리턴.
		if (m_logList.Count == 0)
			return;

		// UI Root 를 찾아서 OutputLog를 해줄 수 있도록 한다.
		FindUI();

		if (m_currTime >= m_targetTime)
		{
			m_currTime = 0f;
			m_log.text = string.Empty;
			m_logList.Clear();
		}
	}

	public void FindUI()
	{
		// 로그 패널을 찾았으면 그대로 이용.
		if (m_logPanel != null)
			return;

		UIRoot uiRoot = Util.GetUiRoot();

		if (uiRoot == null)
			return;

		// FindUI gives up silently at any missing step and is retried on the next Update.
		Transform camera						= uiRoot.transform.FindChild("Camera");
		if (camera == null)
			return;

		Transform Center						= camera.FindChild("Center");
		if (Center == null)
			return;

		m_logPanel							= ResourceManager.Instance.ClonePrefab("Log");
		m_log								= m_logPanel.transform.GetChild(0).GetComponent<UILabel>();

		m_logPanel.transform.parent			= Center.transform;
		m_logPanel.transform.localPosition	= Vector3.zero;
		m_logPanel.transform.localRotation	= Quaternion.identity;
		m_logPanel.transform.localScale		= Vector3.one;

		// Lines logged before the label existed are shown as soon as it is created.
		OutputLog();
		
		return;
	}

	public void Log(string text, params object[] args)
	{
		Log(string.Format(text, args));
	}

	public void Log(string log)
	{
		m_logList.Add(log);

		// The list is capped at 39 lines: adding the 40th drops the oldest.
		if (m_logList.Count >= 40)
			m_logList.RemoveAt(0);

		OutputLog();
	}

	public void OutputLog()
	{
		// 출력할 로그 데이터가 없다면.
		if (m_logList.Count == 0)
			return;

		// 로그 라벨도 없으면.
		if (m_log == null)
			return;

		string	logStr		= string.Empty;

		for (int i = 0; i < m_logList.Count; i++)
		{
			logStr += m_logList[i];
			logStr += "\n";
		}

		m_log.text = logStr;
		// Each redraw sets m_currTime back to zero.
		m_currTime  = 0f;
	}
}
