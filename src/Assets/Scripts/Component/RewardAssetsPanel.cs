/*
 * Rebuilds a grid of ItemIcon prefabs, one for each entry in a RewardAssets item list, after
 * clearing the old icons.
 */
using UnityEngine;

// 전투 보상의 정보와 표현을 담당한다.
public class RewardAssetsPanel : FFMonoBehaviour 
{
	public UIGrid	m_itemGrid	= null;
	
	public void SetAssets(RewardAssets asset)
	{
		// A null reward leaves the old icons in place.
		if (asset == null)
		{
			return;
		}
		
		RemoveAssets();

		var enumerator = asset._itemList.GetEnumerator();

		while (enumerator.MoveNext())
		{
			ItemAssets itemAsset = enumerator.Current.Value;

			GameObject ItemIconObject = ResourceManager.Instance.ClonePrefab("ItemIcon");
			ItemIcon itemIcon = ItemIconObject.GetComponent<ItemIcon>();

			itemIcon.SetIcon(itemAsset._itemIndex, itemAsset._num);
			
			Util.AddGridChild(ItemIconObject, m_itemGrid);
		}
		
		// repositionNow asks the UIGrid to lay out the new children.
		m_itemGrid.repositionNow = true;
	}

	// 제거
	public void RemoveAssets()
	{
		Util.RemoveGridChild(m_itemGrid);
	}
}
