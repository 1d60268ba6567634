public delegate void DelegateRemoveAchiveItemData(int itemIndex, int num);
public delegate void DelegateSelectAchiveItem(string indexName);
public delegate void DelegateRemoveDropItemData(ItemDropType dropType);
