// 조합, 진화, 환생에 드는 재료 아이템
public class MaterialData
{
	public int _itemIndex;
	public int _num;
}
