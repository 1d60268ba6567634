/*
 * Shows one item as a clickable icon with a count, a soul-stone badge and a lack marker. SetIcon
 * looks the item up through ScriptManager and picks the sprite, atlas and badge; SetNum later
 * updates only the count and the lack marker. IconClick either hands the index to the callback
 * given to SetIcon or opens a DetailItemIconPanel parented to this icon. Reset returns the icon to
 * a blank state for reuse.
 */
using UnityEngine;

public class ItemIcon : FFMonoBehaviour 
{
	// 아이템 아이콘을 클릭할 때 들어갈 Event
	private ClickItemIcon m_clickItemIcon;

	// 보유 개수
	public CustomButton		m_clickButton;

	// 영혼석 아이콘
	public UISprite			m_soulStoneSprite;

	// 아이템에 대한 아틀라스 정보.
	public UISprite			m_itemIconSprite;

	// 재료 부족상태 아이콘
	public	UISprite		m_lackIcon;

	// 아이템 인덱스
	public int	_itemIndex
	{
		get;
		set;
	}

	// 아이템 개수
	public int	_itemNum
	{
		get;
		set;
	}

	// 재료 부족 상태인지.
	public bool _lackAsset
	{
		get;
		set;
	}

	public void SetIcon(int index, int num = 0, ClickItemIcon clickItemIcon = null)
	{
		m_clickItemIcon = clickItemIcon;
		_itemIndex = index;
		_itemNum = num;

		// index 에 대한 스크립트 정보를 받아온다.
		ItemScript itemScript = ScriptManager.Instance.GetItemScript(_itemIndex);

		// An unknown index stores the index and count but leaves the sprite, text and badges as
		// they were.
		if (itemScript == null)
		{
			return;
		}

		m_itemIconSprite.spriteName = string.Format("{0}", itemScript._icon);

		// A count of zero shows no number rather than 0.
		if (_itemNum == 0)
		{
			m_clickButton.m_text.SetText(string.Empty);
		}
		else
		{
			m_clickButton.m_text.SetTextArgument("{0}", _itemNum);
		}

		if (itemScript._itemType == ItemType.SoulStone)
		{
			// The soul-stone number is the single character right after the first underscore in
			// _itemIndexName, so a name such as X_3 gives SoulStone3; a name without an underscore
			// makes IndexOf return -1, and the first character is parsed instead.
			int		nLocation		= itemScript._itemIndexName.IndexOf("_");
			int		nSoulStone		= int.Parse(itemScript._itemIndexName.Substring(nLocation + 1, 1));

			m_soulStoneSprite.gameObject.SetActive(true);
			m_soulStoneSprite.spriteName = string.Format("SoulStone{0}", nSoulStone);

			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("CharacterIcon_Atlas");
		}
		else
		{
			m_soulStoneSprite.gameObject.SetActive(false);
			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("Icon_Atlas");
		}

		// SetIcon always hides the lack marker; it is shown only through SetNum or LackAsset.
		m_lackIcon.gameObject.SetActive(false);
	}

	public void IconClick()
	{
		if (m_clickItemIcon != null)
		{
			m_clickItemIcon(_itemIndex);
		}
		else
		{
			GameObject	detailPanelObject	= ResourceManager.Instance.ClonePrefab("DetailItemIconPanel");
			DetailItemIconPanel	detailPanel		= detailPanelObject.GetComponent<DetailItemIconPanel>();

			detailPanelObject.transform.parent = this.transform;
			detailPanelObject.transform.localPosition = Vector3.zero;

			detailPanel.OpenPanel(_itemIndex);
		}
	}

	public void SetNum(int num)
	{
		_itemNum = num;

		if (_itemNum == 0)
		{
			LackAsset(true);
		}
		else
		{
			LackAsset(false);
		}

		if (_itemNum == 0)
		{
			m_clickButton.m_text.SetText(string.Empty);
		}
		else
		{
			m_clickButton.m_text.SetTextArgument("{0}", _itemNum);
		}
	}

	public void LackAsset(bool lack)
	{
		_lackAsset = lack;
		m_lackIcon.gameObject.SetActive(lack);
	}

	public void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
	}

	public void Reset()
	{
		m_clickItemIcon = null;

		_itemIndex	= 0;
		_itemNum	= 0;
		
		m_clickButton.m_text.SetText(string.Empty);

		m_soulStoneSprite.gameObject.SetActive(false);

		m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("Icon_Atlas");
		m_itemIconSprite.spriteName = string.Empty;
		m_lackIcon.gameObject.SetActive(false);
	}
}
