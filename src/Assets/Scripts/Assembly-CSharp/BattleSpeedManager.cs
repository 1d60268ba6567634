using UnityEngine;

// 전투 속도. 옵션의 BattleSpeed 로 게임 시간 배속을 정한다.
public class BattleSpeedManager
{
	static BattleSpeedManager instance;

	public static BattleSpeedManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new BattleSpeedManager();
			}
			return instance;
		}
	}

	public BattleSpeed battleSpeed
	{
		get { return UserInfo.Instance.optionData.battleSpeed; }
	}

	public void StartGame()
	{
		Time.timeScale = 1f + (int)battleSpeed;
	}

	public void EndBattle()
	{
		Time.timeScale = 1f;
	}
}
