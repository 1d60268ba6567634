/*
 * Keeps the shop's refresh counters, last refresh time and event shop stock in one cached
 * ShopSaveData stored under the NewShopSaveData key. FirstSettingAfterPlay deletes two other
 * stored keys and loads the record. It must run before the getters or GoogleSaveData, which read
 * the cache without loading. Most mutators reload from storage, change one value and save the
 * whole record, while ResetEventShop saves the cache as it is. GoogleSaveData and GoogleLoadData
 * move the record to and from a Shop XML element.
 */
using System;
using UnityEngine;
using System.Xml;

public class ShopData
{
	private  ShopSaveData m_saveData;
	
	public ShopData ()
	{
	}

	public void FirstSettingAfterPlay ()
	{
		if (Util.IsBinaryFormat ("ShopSaveData")) {
			Util.DeleteBinaryFormat ("ShopSaveData");
		}
		if (Util.IsBinaryFormat ("NumShopRefreshCrystal")) {
			Util.DeleteBinaryFormat ("NumShopRefreshCrystal");
		}
		m_saveData = LoadShopData ();
	}
	
	public void GoogleSaveData (ref XmlDocument doc, ref XmlNode rootNode)
	{
		XmlElement ShopNode = doc.CreateElement ("Shop");
		ShopNode.SetAttribute ("FreeNum", m_saveData._freeShopRefreshNum.ToString ());
		ShopNode.SetAttribute ("GoldNum", m_saveData._useGoldRefresh.ToString ());
		ShopNode.SetAttribute ("CrystalNum", m_saveData._useCrystalRefresh.ToString ());
		ShopNode.SetAttribute ("Refresh", m_saveData._enableRefresh.ToString ());
		ShopNode.SetAttribute ("Time", m_saveData._lastRefreshShopTime.totalSeconds.ToString ());
		
		// Every category gets a Category element, even with no items. Null slots are left out, so
		// only filled slots are written.
		for (int i = 0; i < m_saveData._eventShopList.Length; i++) {
			XmlElement newNode = doc.CreateElement ("Category");
			// Enum ToString writes the member name, or the number when no member has that value.
			// Enum.Parse on load accepts both forms.
			newNode.SetAttribute ("Index", ((ShopCategory)i).ToString ());
			for (int j = 0; j < m_saveData._eventShopList[i].Length; j++) {
				EventShopData tempData = m_saveData._eventShopList[i][j];
				if(tempData == null) {
					continue;
				}
				XmlElement newNode2 = doc.CreateElement ("Item");
				newNode2.SetAttribute ("Index", tempData._shopIndex.ToString ());
				newNode2.SetAttribute ("Discount", tempData._discount.ToString ());
				newNode2.SetAttribute ("SellNum", tempData._sellNum.ToString ());
				newNode.AppendChild (newNode2);
			}
			ShopNode.AppendChild (newNode);
		}
		
		rootNode.AppendChild (ShopNode);
	}
	
	public void GoogleLoadData (XmlNode rootNode)
	{
		// With the key deleted, LoadShopData below builds and saves a default record, which the
		// XML then overwrites.
		Util.DeleteBinaryFormat ("NewShopSaveData");
		
		XmlNode ShopNode = rootNode.SelectSingleNode ("Shop");
		
		// With no Shop element, the method returns after the delete and m_saveData keeps its
		// earlier value.
		if (ShopNode == null) {
			return;
		}
		
		ShopSaveData tempData = LoadShopData ();
		
		foreach (XmlAttribute xa in ShopNode.Attributes) {
			switch (xa.Name) {
			case "FreeNum":
				tempData._freeShopRefreshNum = int.Parse (xa.Value);
				break;
			case "GoldNum":
				tempData._useGoldRefresh = int.Parse (xa.Value);
				break;
			case "CrystalNum":
				tempData._useCrystalRefresh = int.Parse (xa.Value);
				break;
			case "Refresh":
				tempData._enableRefresh = bool.Parse (xa.Value);
				break;
			case "Time":
				tempData._lastRefreshShopTime.totalSeconds = int.Parse (xa.Value);
				break;
			default:
				Debug.LogError ("No Name!!!");
				break;
			}
		}
		
		for (int i = 0; i < ShopNode.ChildNodes.Count; i++) {
			XmlNode xn = ShopNode.ChildNodes [i];
			// The category is read from the first attribute by position, so Index must stay the
			// first attribute on save.
			ShopCategory index = (ShopCategory)(int)(Enum.Parse (typeof(ShopCategory), ShopNode.ChildNodes [i].Attributes [0].Value));
			for (int j = 0; j < xn.ChildNodes.Count; j++) {
				EventShopData newData = new EventShopData ();
				foreach (XmlAttribute xa in xn.ChildNodes[j].Attributes) {
					switch (xa.Name) {
					case "Index":
						newData._shopIndex = int.Parse (xa.Value);
						break;
					case "Discount":
						newData._discount = int.Parse (xa.Value);
						break;
					case "SellNum":
						newData._sellNum = int.Parse (xa.Value);
						break;
					default:
						Debug.LogError ("No Name!!!");
						break;
					}
				}
				// Items fill slots in node order, not their earlier slots. For example, slots [A,
				// null, B] save as two items and load into slots 0 and 1.
				tempData._eventShopList [(int)index] [j] = newData;
			}
		}
		
		m_saveData = tempData;
		SaveShopData (tempData);
	}

	
	public void SaveShopData (ShopSaveData saveData)
	{
		Util.SaveBinaryFormat ("NewShopSaveData", saveData);
	}
	
	public ShopSaveData LoadShopData ()
	{
		object obj = Util.LoadBinaryFormat ("NewShopSaveData");
		
		if (obj == null) {
			ShopSaveData saveData = new ShopSaveData ();
			saveData._freeShopRefreshNum = 3;
			saveData._enableRefresh = true;
			// Defaults are 3 free refreshes, refresh enabled, and 8 categories of 12 empty slots
			// each, indexed from (int)ShopCategory.None up to 7.
			saveData._eventShopList = new EventShopData[8][];
			for (ShopCategory category = ShopCategory.None; (int)category < 8; category++) {
				saveData._eventShopList [(int)category] = new EventShopData[12];
			}
			
			SaveShopData (saveData);
			return saveData;
		} else {
			return (ShopSaveData)obj;
		}
	}

	public void SetEnableRefresh (bool enableRefresh)
	{
		m_saveData = LoadShopData ();
		
		m_saveData._enableRefresh = enableRefresh;
		
		SaveShopData (m_saveData);
	}
	
	public void ResetRefresh ()
	{
		m_saveData = LoadShopData ();
		// Restores 3 free refreshes and zeroes the paid counters. The refresh time and the event
		// stock are left unchanged.
		m_saveData._freeShopRefreshNum = 3;
		m_saveData._useGoldRefresh = 0;
		m_saveData._useCrystalRefresh = 0;
		SaveShopData (m_saveData);
	}

	public void UseFreeRefreshNum ()
	{
		m_saveData = LoadShopData ();
		m_saveData._freeShopRefreshNum--;
		SaveShopData (m_saveData);
	}
	
	public void UseRefreshNum ()
	{
		m_saveData = LoadShopData ();
		m_saveData._useGoldRefresh++;
		SaveShopData (m_saveData);
	}
	
	public void UseCrystalRefreshNum ()
	{
		m_saveData = LoadShopData ();
		m_saveData._useCrystalRefresh++;
		SaveShopData (m_saveData);
	}
	
	public void SetLastRefreshTime (TimeData time)
	{
		m_saveData = LoadShopData ();
		m_saveData._lastRefreshShopTime = time;
		SaveShopData (m_saveData);
	}

	public int GetEventShopNum (ShopCategory category)
	{
		// Returns the number of slots in the category (12 for a default record), not the number of
		// filled slots.
		return m_saveData._eventShopList [(int)category].Length;
	}

	public void ResetEventShop ()
	{
		// Clears the cached slots without reloading from storage, then saves the cache.
		for (ShopCategory category = ShopCategory.None; (int)category < 8; category++) {
			for (int i = 0; i < m_saveData._eventShopList [(int)category].Length; i++) {
				m_saveData._eventShopList [(int)category] [i] = null;
			}
		}
		
		SaveShopData (m_saveData);
	}
	
	public void AddEventShop (ShopCategory category, int arrayIndex, int shopIndex, int discount, int num)
	{
		// The bound is checked against the cached record before the record is reloaded.
		if (arrayIndex >= m_saveData._eventShopList [(int)category].Length) {
			Debug.Log (string.Format ("AffEventShop is Failed!! arrayIndex={0}", arrayIndex));
			return;
		}
		
		m_saveData = LoadShopData ();
		
		EventShopData newShop = new EventShopData ();
		
		newShop._shopIndex = shopIndex;
		newShop._discount = discount;
		newShop._sellNum = num;
		
		m_saveData._eventShopList [(int)category] [arrayIndex] = newShop;
		SaveShopData (m_saveData);
	}
	
	public EventShopData[] GetEventShopList (ShopCategory category)
	{
		return m_saveData._eventShopList [(int)category];
	}

	public int GetEventShopSellNum (ShopCategory category, int arrayIndex)
	{
		m_saveData = LoadShopData ();
		
		// The slot must hold an entry, because the entry is read directly.
		EventShopData eventShopData = m_saveData._eventShopList [(int)category] [arrayIndex];
		return eventShopData._sellNum;
	}
	
	public void BuyShop (ShopCategory category, int arrayIndex)
	{
		m_saveData = LoadShopData ();
		
		EventShopData eventShopData = m_saveData._eventShopList [(int)category] [arrayIndex];
		// Lowers the remaining sell count for that slot by one, then saves the whole record.
		eventShopData._sellNum--;
		
		m_saveData._eventShopList [(int)category] [arrayIndex] = eventShopData;
		
		SaveShopData (m_saveData);
	}
	
	/// <summary>
	/// Returns the cached object itself, not a copy.
	/// </summary>
	public ShopSaveData GetShopSaveData ()
	{
		return m_saveData;
	}
}
