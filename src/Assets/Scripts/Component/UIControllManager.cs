using UnityEngine;
using System.Collections.Generic;

// CustomButton, CustomLabel 을 인덱스로 관리하고 버튼 클릭을 처리한다.
public class UIControllManager : MonoBehaviour
{
	private static UIControllManager instance;

	// 매니저보다 먼저 Awake 되는 버튼, 라벨도 있으므로 등록 목록은 static 으로 둔다.
	// 같은 인덱스의 버튼은 m_sameButtonArrayIndex 순서로 들어간다.
	private static Dictionary<string, List<CustomButton>> s_buttonList = new Dictionary<string, List<CustomButton>>();
	private static Dictionary<string, CustomLabel> s_labelList = new Dictionary<string, CustomLabel>();

	// 클릭 막기. m_blockIndex 가 있으면 그 버튼만 클릭 가능.
	private bool m_block = false;
	private string m_blockIndex = null;

	public static UIControllManager Instance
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

	// 같은 인덱스에 같은 순서의 버튼이 이미 있으면(복제된 리스트 버튼) 다음 순서를 준다.
	public static void AddButton(CustomButton button)
	{
		List<CustomButton> list;
		if (!s_buttonList.TryGetValue(button.m_buttonIndex, out list))
		{
			list = new List<CustomButton>();
			s_buttonList.Add(button.m_buttonIndex, list);
		}

		list.RemoveAll(b => b == null);

		int maxArrayIndex = -1;
		bool same = false;
		for (int i = 0; i < list.Count; ++i)
		{
			maxArrayIndex = Mathf.Max(maxArrayIndex, list[i].m_sameButtonArrayIndex);
			same |= (list[i].m_sameButtonArrayIndex == button.m_sameButtonArrayIndex);
		}

		if (same)
			button.m_sameButtonArrayIndex = maxArrayIndex + 1;

		list.Add(button);
	}

	public static void RemoveButton(CustomButton button)
	{
		List<CustomButton> list;
		if (s_buttonList.TryGetValue(button.m_buttonIndex, out list))
			list.RemoveAll(b => object.ReferenceEquals(b, button) || b == null);
	}

	public CustomButton GetCustomButton(string buttonIndex, int arrayIndex)
	{
		List<CustomButton> list;
		if (buttonIndex == null || !s_buttonList.TryGetValue(buttonIndex, out list))
			return null;

		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].m_sameButtonArrayIndex == arrayIndex)
				return list[i];
		}

		return null;
	}

	public void AddLabel(CustomLabel label)
	{
		if (string.IsNullOrEmpty(label.m_labelIndex))
			return;

		s_labelList[label.m_labelIndex] = label;
	}

	public static void RemoveLabel(CustomLabel label)
	{
		CustomLabel registered;
		if (label.m_labelIndex != null && s_labelList.TryGetValue(label.m_labelIndex, out registered) && object.ReferenceEquals(registered, label))
		{
			s_labelList.Remove(label.m_labelIndex);
		}
	}

	public CustomLabel GetCustomLabel(string labelIndex)
	{
		CustomLabel label;
		if (labelIndex == null || !s_labelList.TryGetValue(labelIndex, out label) || label == null)
			return null;

		return label;
	}

	// block 이 true 이고 buttonIndex 가 비어있으면 모든 버튼을, 아니면 그 버튼을 빼고 막는다.
	public void BlockClick(bool block, string buttonIndex = null)
	{
		m_block = block;
		m_blockIndex = block ? buttonIndex : null;
	}

	public bool IsEnableClick(CustomButton button)
	{
		if (!m_block)
			return true;

		return !string.IsNullOrEmpty(m_blockIndex) && m_blockIndex == button.m_buttonIndex;
	}

	// 버튼에 연결된 함수를 호출하고 클릭 이벤트를 알린다.
	public void ClickCustomButtonMsg(CustomButton button, object[] paramList)
	{
		GameObject target = button.GetTarget();
		if (target != null)
		{
			if (paramList == null || paramList.Length == 0)
				target.SendMessage(button.m_functionName, SendMessageOptions.DontRequireReceiver);
			else if (paramList.Length == 1)
				target.SendMessage(button.m_functionName, paramList[0], SendMessageOptions.DontRequireReceiver);
			else
				target.SendMessage(button.m_functionName, paramList, SendMessageOptions.DontRequireReceiver);
		}

		if (FFMonoBehaviourManager.Instance != null)
		{
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ClickButton, button.m_buttonIndex, button.m_sameButtonArrayIndex);
		}
	}
}
