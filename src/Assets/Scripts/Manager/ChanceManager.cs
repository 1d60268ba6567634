using UnityEngine;
using System.Collections.Generic;

// 던전 난이도와 확률(드랍, 레벨, 상점 할인 등)을 담당한다.
public class ChanceManager : FFMonoBehaviour
{
	private static ChanceManager instance;

	// 현재 던전 난이도.
	public StageDifficult m_difficult = StageDifficult.Normal;

	public static ChanceManager Instance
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

	public void SetDungeonDifficult(StageDifficult difficult)
	{
		m_difficult = difficult;
	}

	// 적 유닛 레벨. 기본 레벨에 난이도만큼 더하고(탐색 던전은 10, 그 외 15씩) -2 ~ +2 흔들어 준다.
	public int CalcRandomLevel(TeamIndex teamIndex, int level)
	{
		if (!Util.IsEnemyTeam(teamIndex))
			return level;

		StageScript stageScript = UserInfo.Instance.stageData.stageScript;
		if (stageScript != null)
		{
			if (level <= 0)
				level = stageScript._monsterLevel;

			level += (int)m_difficult * ((stageScript._type == StageType.Masu) ? 10 : 15);
		}

		level += Util.GetRandomIntValue(-2, 2);
		return Mathf.Max(1, level);
	}

	// 경계 범위의 시작값. 최대 범위의 1/3 ~ 최대 범위.
	public int GetAlertRange(int maxAlertRange)
	{
		return Util.GetRandomIntValue(maxAlertRange / 3, maxAlertRange);
	}

	// 잡은 유닛의 레벨이 죽은 유닛보다 높을수록 획득량이 줄어든다(레벨 차이 1당 10%, 최소 10%).
	float GetLevelRatio(int trophyUnitLevel, int deadUnitLevel)
	{
		if (trophyUnitLevel <= deadUnitLevel)
			return 1f;

		return Mathf.Max(0.1f, 1f - (trophyUnitLevel - deadUnitLevel) * 0.1f);
	}

	// 골드 = 드랍 골드 x 죽은 유닛 레벨 x 레벨 차이 비율.
	public int GetBattleDropGold(ref DropAsset dropAsset, int trophyUnitLevel, int deadUnitLevel)
	{
		return Util.Lower(dropAsset._gold * deadUnitLevel * GetLevelRatio(trophyUnitLevel, deadUnitLevel));
	}

	// 소울 = 드랍 소울 x 죽은 유닛 레벨 x 레벨 차이 비율.
	public int GetBattleDropSoul(ref DropAsset dropAsset, int trophyUnitLevel, int deadUnitLevel)
	{
		return Util.Lower(dropAsset._soul * deadUnitLevel * GetLevelRatio(trophyUnitLevel, deadUnitLevel));
	}

	// 아이템 확률(%) x 레벨 차이 비율로 드랍 여부를 정하고, 드랍 테이블의 비율로 드랍 타입을 고른 뒤 그 타입의 아이템 하나.
	// 드랍이 없으면 0.
	public int GetBattleDropItem(ref DropAsset dropAsset, int trophyUnitLevel, int deadUnitLevel)
	{
		if (!Util.IsSuccessChance(dropAsset._chance * GetLevelRatio(trophyUnitLevel, deadUnitLevel)))
			return 0;

		float total = 0f;
		foreach (KeyValuePair<ItemDropType, float> drop in dropAsset._dropTable)
		{
			total += drop.Value;
		}

		if (total <= 0f)
			return 0;

		float rand = Util.GetRandomFloatValue(0f, total);
		foreach (KeyValuePair<ItemDropType, float> drop in dropAsset._dropTable)
		{
			rand -= drop.Value;
			if (rand < 0f)
				return GetSurelyDropItem(drop.Key);
		}

		return 0;
	}

	// 드랍 타입의 아이템 중 하나. 없으면 0.
	public int GetSurelyDropItem(ItemDropType dropType)
	{
		List<int> list = new List<int>();
		foreach (ItemScript script in ScriptManager.Instance.GetItemScriptList().Values)
		{
			if (script._dropType == dropType)
				list.Add(script._itemIndex);
		}

		if (list.Count == 0)
		{
			Debug.Log(string.Format("{0} drop type item is not found!", dropType));
			return 0;
		}

		return list[Util.GetRandomIntValue(0, list.Count - 1)];
	}

	// 소탕시 잡는 몬스터 수. 5 ~ 10.
	public int GetStageCleanupNumMonster()
	{
		return Util.GetRandomIntValue(5, 10);
	}

	// 이벤트 상점 할인율(%). 절반은 할인 없음, 나머지는 10 ~ 50% (10 단위).
	public int GetShopDiscount()
	{
		if (Util.IsSuccessChance(50f))
			return 0;

		return Util.GetRandomIntValue(1, 5) * 10;
	}

	// 이벤트 상점 판매 수량. 1 ~ 5.
	public int GetShopNum()
	{
		return Util.GetRandomIntValue(1, 5);
	}
}
