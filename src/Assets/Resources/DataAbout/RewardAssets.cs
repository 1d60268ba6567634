using System.Collections.Generic;

// 보상 아이템 묶음 (아이템 인덱스 -> 개수)
public class RewardAssets
{
	public Dictionary<int, ItemAssets> _itemList = new Dictionary<int, ItemAssets>();

	// 보상이 설정되어 있는지
	public bool setting
	{
		get { return _itemList.Count != 0; }
	}

	public int gold
	{
		get { return GetItemNum(Util.ChangeFromItemNameToItemIndex("Gold")); }
		set { SetItemNum(Util.ChangeFromItemNameToItemIndex("Gold"), value); }
	}

	public int soul
	{
		get { return GetItemNum(Util.ChangeFromItemNameToItemIndex("Soul")); }
		set { SetItemNum(Util.ChangeFromItemNameToItemIndex("Soul"), value); }
	}

	public void Reset()
	{
		_itemList.Clear();
	}

	public void AddItem(int itemIndex, int num)
	{
		SetItemNum(itemIndex, GetItemNum(itemIndex) + num);
	}

	public int GetItemNum(int itemIndex)
	{
		ItemAssets item;
		if (!_itemList.TryGetValue(itemIndex, out item))
			return 0;

		return item._num;
	}

	// 골드, 영혼석을 뺀 아이템 개수
	public int ItemTotalNumExceptGoldSoul()
	{
		int goldIndex = Util.ChangeFromItemNameToItemIndex("Gold");
		int soulIndex = Util.ChangeFromItemNameToItemIndex("Soul");
		int num = 0;
		foreach (ItemAssets item in _itemList.Values)
		{
			if (item._itemIndex != goldIndex && item._itemIndex != soulIndex)
				num += item._num;
		}
		return num;
	}

	void SetItemNum(int itemIndex, int num)
	{
		if (num <= 0)
		{
			_itemList.Remove(itemIndex);
			return;
		}

		ItemAssets item;
		if (!_itemList.TryGetValue(itemIndex, out item))
		{
			item = new ItemAssets();
			item._itemIndex = itemIndex;
			_itemList.Add(itemIndex, item);
		}
		item._num = num;
	}

	public static void Copy(RewardAssets dest, RewardAssets src)
	{
		dest.Reset();
		Add(dest, src, 1f);
	}

	// src 의 아이템을 ratio 배 해서 dest 에 더한다.
	public static void Add(RewardAssets dest, RewardAssets src, float ratio)
	{
		if (src == null)
			return;

		foreach (ItemAssets item in src._itemList.Values)
		{
			dest.AddItem(item._itemIndex, (int)(item._num * ratio));
		}
	}
}

public class ItemAssets
{
	public int _itemIndex;
	public int _num;
}
