using UnityEngine;

// SD 툴 타임라인 줄 위의 연출 표시. 누르면 편집, 삭제한다.
public class DirectionInfo : MonoBehaviour
{
	// 슬라이더 길이
	public float m_sliderLength = 400f;

	public DirectionBasic _basic { get; set; }

	public void Init(UISlider mainSlider, UISlider lineSlider, float value)
	{
		transform.parent = lineSlider.transform;
		transform.localScale = Vector3.one;
		transform.localPosition = new Vector3(value * m_sliderLength, 0f, 0f);
	}

	public void Update()
	{
		if (_basic == null)
		{
			return;
		}
		transform.localPosition = new Vector3(_basic.GetValue() * m_sliderLength, 0f, 0f);
	}

	void ClickEdit()
	{
		SDToolControllerPanel.Instance.EditEvent(gameObject);
	}

	void ClickDelete()
	{
		SDToolControllerPanel.Instance.DeleteEvent(gameObject);
	}
}
