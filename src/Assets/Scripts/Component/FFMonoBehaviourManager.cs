using UnityEngine;
using System.Collections.Generic;

// FFMonoBehaviour 들을 관리한다.
// 이벤트 메시지 전달, 1초 갱신, 뒤로가기 버튼으로 닫을 패널 스택.
public class FFMonoBehaviourManager : MonoBehaviour
{
	private static FFMonoBehaviourManager instance;

	// 매니저보다 먼저 Awake 되는 스크립트도 있으므로 등록 목록은 static 으로 둔다.
	private static List<FFMonoBehaviour> s_behaviourList = new List<FFMonoBehaviour>();

	// 뒤로가기 버튼으로 닫을 패널.
	private List<GuiPanel> m_backPanelList = new List<GuiPanel>();

	private float m_oneSecondTime = 0f;

	// 퀘스트 진행중 뒤로가기 막기.
	public bool lockBackFunction { get; set; }

	public static FFMonoBehaviourManager Instance
	{
		get
		{
			return instance;
		}
	}

	public void Awake()
	{
		instance = this;
	}

	public static void Register(FFMonoBehaviour behaviour)
	{
		if (s_behaviourList.Contains(behaviour))
			return;

		s_behaviourList.Add(behaviour);
	}

	public static void Unregister(FFMonoBehaviour behaviour)
	{
		s_behaviourList.RemoveAll(b => object.ReferenceEquals(b, behaviour));
	}

	public void SendEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		// 메시지 처리중에 생성, 삭제가 될 수 있으므로 복사해서 돈다.
		FFMonoBehaviour[] list = s_behaviourList.ToArray();
		for (int i = 0; i < list.Length; ++i)
		{
			if (list[i] == null)
			{
				s_behaviourList.Remove(list[i]);
				continue;
			}

			list[i].OccurEventActionMessage(msg, paramList);
		}
	}

	public void Update()
	{
		UpdateBackKey();

		m_oneSecondTime += Time.deltaTime;
		while (m_oneSecondTime >= 1f)
		{
			m_oneSecondTime -= 1f;

			FFMonoBehaviour[] list = s_behaviourList.ToArray();
			for (int i = 0; i < list.Length; ++i)
			{
				if (list[i] == null)
				{
					s_behaviourList.Remove(list[i]);
					continue;
				}

				if (list[i].enabled && list[i].gameObject.activeInHierarchy)
				{
					list[i].UpdateOneSecond();
				}
			}
		}
	}

	// 뒤로가기 버튼을 누르면 제일 위의 패널을 닫는다.
	void UpdateBackKey()
	{
		if (!Input.GetKeyDown(KeyCode.Escape) || lockBackFunction)
			return;

		while (m_backPanelList.Count > 0)
		{
			GuiPanel panel = m_backPanelList[m_backPanelList.Count - 1];
			if (panel == null || !panel.IsShow())
			{
				m_backPanelList.RemoveAt(m_backPanelList.Count - 1);
				continue;
			}

			panel.ClosePanel();
			break;
		}
	}

	public void AddGuiPanel(GuiPanel panel)
	{
		m_backPanelList.Remove(panel);
		m_backPanelList.Add(panel);
	}

	public void RemoveGuiPanel()
	{
		if (m_backPanelList.Count == 0)
			return;

		m_backPanelList.RemoveAt(m_backPanelList.Count - 1);
	}

	public void ResetGuiPanel()
	{
		m_backPanelList.Clear();
	}
}
