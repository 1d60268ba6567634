using UnityEngine;

// 게임 스크립트의 기본 클래스.
// Awake 에서 FFMonoBehaviourManager 에 등록되어 이벤트 메시지와 1초 갱신을 받는다.
public class FFMonoBehaviour : MonoBehaviour
{
	public virtual void Awake()
	{
		FFMonoBehaviourManager.Register(this);
	}

	public virtual void OnDestroy()
	{
		FFMonoBehaviourManager.Unregister(this);
	}

	// FFMonoBehaviourManager.SendEventActionMessage 로 전달되는 이벤트.
	public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
	}

	// 게임 시간 1초마다 호출.
	public virtual void UpdateOneSecond()
	{
	}
}
