using UnityEngine;

// UILabel 에 텍스트 스크립트(ScriptManager.GetText)의 문자열을 보여준다.
// m_labelIndex 로 UIControllManager 에 등록되고, m_textIndex 는 라벨의 텍스트 스크립트 키.
public class CustomLabel : MonoBehaviour
{
	public UILabel m_text;
	public string m_labelIndex;
	public string m_textIndex;

	// SetArgument 에 쓸 마지막 포맷.
	string m_format = "{0}";

	public void Awake()
	{
		if (UIControllManager.Instance != null)
			UIControllManager.Instance.AddLabel(this);

		if (!string.IsNullOrEmpty(m_textIndex))
			SetTextIndex(m_textIndex);
	}

	public void OnDestroy()
	{
		UIControllManager.RemoveLabel(this);
	}

	public void SetText(string text)
	{
		m_format = text;
		m_text.text = text;
	}

	public void SetTextArgument(string format, params object[] args)
	{
		m_format = format;
		m_text.text = Format(format, args);
	}

	// 마지막 포맷에 인자만 바꾼다.
	public void SetArgument(params object[] args)
	{
		m_text.text = Format(m_format, args);
	}

	public void SetTextIndex(string textIndex)
	{
		SetText(GetScriptText(textIndex));
	}

	public void SetTextIndexArgument(string textIndex, params object[] args)
	{
		SetTextArgument(GetScriptText(textIndex), args);
	}

	// 라벨의 텍스트 스크립트(m_textIndex)를 포맷으로 인자를 채운다.
	public void SetTextScriptArgument(params object[] args)
	{
		SetTextArgument(GetScriptText(m_textIndex), args);
	}

	public string GetText()
	{
		return m_text.text;
	}

	public Color color
	{
		get { return m_text.color; }
		set { m_text.color = value; }
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	static string GetScriptText(string textIndex)
	{
		if (string.IsNullOrEmpty(textIndex) || ScriptManager.Instance == null)
			return null;

		return ScriptManager.Instance.GetText(textIndex) ?? textIndex;
	}

	// 포맷이 없으면 인자를 나열한다.
	static string Format(string format, object[] args)
	{
		if (args == null || args.Length == 0)
			return format ?? string.Empty;

		if (string.IsNullOrEmpty(format))
			return string.Join(" ", args);

		try
		{
			return string.Format(format, args);
		}
		catch (System.FormatException)
		{
			return format;
		}
	}
}
