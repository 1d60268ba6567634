using System.Collections.Generic;

// 전투 중 몬스터가 떨어뜨리는 재화와 아이템 확률 (StageScriptList 의 DropItem)
public class DropAsset
{
	public float _gold;
	public float _soul;
	public float _chance;											// 아이템 드랍 확률
	public Dictionary<ItemDropType, float> _dropTable = new Dictionary<ItemDropType, float>();	// 드랍 등급별 확률

	public void Reset()
	{
		_gold = 0f;
		_soul = 0f;
		_chance = 0f;
		_dropTable.Clear();
	}

	public static void Copy(DropAsset dest, DropAsset src)
	{
		dest.Reset();
		dest._gold = src._gold;
		dest._soul = src._soul;
		dest._chance = src._chance;
		foreach (KeyValuePair<ItemDropType, float> drop in src._dropTable)
		{
			dest._dropTable.Add(drop.Key, drop.Value);
		}
	}
}
