using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

// Jobs 20-32: the bag, the shop (stock, refresh, cash tab) and the laboratory's runes, driven by the player's commands.
// A new player owns only action points, so a test hands over what a job needs through the game's own InvenData/EnhanceRuneData.
public class InvenShopJobsTests
{
	const string Bag = "TownScene/m_invenPanel";
	const string Detail = Bag + "/m_detailPanel";
	const string Shop = "TownScene/m_shopManager";
	const string Lab = "TownScene/m_laboratoryPanel";

	static Dictionary<int, EnhanceRuneSaveData> Runes { get { return UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList(); } }

	static int Rune(ItemGrade grade, EnhanceStatusIndex status, int level)
	{
		return UserInfo.Instance.enhanceRuneData.AddEnhanceRune(Util.GetEnhanceRuneItemIndexByGrade(grade), status, EnhanceStatusIndex.None, grade, level);
	}

	static string Txt(string key) { return ScriptManager.Instance.GetText(key); }

	// Job 20: the bag's tabs show their kind of item; a tap on an entry opens its details.
	[Fact]
	public void BrowseAndFilterTheBag()
	{
		using (Play p = Town())
		{
			Give("BlackRune", 4);
			Give("Player_3", 2);
			Give("BookStartPassive17", 1);
			int rune = Rune(ItemGrade.High, EnhanceStatusIndex.PhysicalDefence, 2);

			p.Do("TownScene InvenEnter");
			Assert.Equal("5 50", Text(Bag + "/m_invenNumLabel"));	// action points, black runes, stones, book + a rune; 50 places
			string grid = p.Screen(Bag + "/m_invenGrid");
			Assert.Contains("BlackRune", grid);
			Assert.DoesNotContain("Player_3", grid);
			Assert.DoesNotContain("BookStartPassive17", grid);

			p.Do(Bag + " LineupSoulStoneItem");
			grid = p.Screen(Bag + "/m_invenGrid");
			Assert.Contains("Player_3", grid);
			Assert.DoesNotContain("BlackRune", grid);

			p.Do(Bag + " LineUpSkillBookItem");
			Assert.Contains("Skill Book: Iron Skin", p.Screen(Bag + "/m_invenGrid/BookStartPassive17"));
			Assert.False(Shown(Bag + "/m_invenGrid/Player_3"));

			p.Do(Bag + " LineupEnhanceRuneItem");
			Assert.False(Shown(Bag + "/m_invenGrid"));
			Assert.Contains("+2", p.Screen(Bag + "/m_enhanceRuneGrid/Rune" + rune));

			p.Do(Bag + " LineupAllItem");
			Assert.False(Shown(Bag + "/m_enhanceRuneGrid"));
			foreach (string name in new[] { "ActionPoint", "BlackRune", "Player_3", "BookStartPassive17" })
			{
				Assert.True(Shown(Bag + "/m_invenGrid/" + name), name);
			}

			p.Do(Bag + "/m_invenGrid/BlackRune InvenClick");
			Assert.Equal("Black Rune", Text(Detail + "/m_nameLabel"));
			Assert.Equal("4", Text(Detail + "/m_numLabel"));
			Assert.Equal("20", Text(Detail + "/m_priceLabel"));

			p.Do(Bag + " LineupEnhanceRuneItem");
			p.Do(Bag + "/m_enhanceRuneGrid/Rune" + rune + " EnhanceRuneIconClick");
			Assert.Equal("Fine Enhancement Rune", Text(Detail + "/m_nameLabel"));
			Assert.Equal("Physical Defense 2 12 ", Text(Detail + "/m_enhanceDetailMainLabel0"));	// 2 x grade 2 x (level 2 + 1)
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 21: selling part of a stack pays count x price; a rune sells whole; both are saved.
	[Fact]
	public void SellAnItemAndARune()
	{
		using (Play p = Town())
		{
			Give("Player_3", 10);
			int rune = Rune(ItemGrade.Normal, EnhanceStatusIndex.MagicalDefence, 0);

			p.Do("TownScene InvenEnter");
			p.Do(Bag + " LineupSoulStoneItem");
			p.Do(Bag + "/m_invenGrid/Player_3 InvenClick");
			Assert.False(On(Detail + "/m_sellButton"));
			p.Do("type " + Detail + "/m_slider 0.5");
			p.Do(Detail + " SliderChange");
			Assert.Equal("5", Text(Detail + "/m_sliderLabel"));
			Assert.Equal("250", Text(Detail + "/m_priceLabel"));
			Assert.True(On(Detail + "/m_sellButton"));
			p.Do(Detail + " InvenDetailSell");
			Assert.Equal(5, Num("Player_3"));
			Assert.Equal(250, Gold);

			p.Do(Bag + " LineupEnhanceRuneItem");
			p.Do(Bag + "/m_enhanceRuneGrid/Rune" + rune + " EnhanceRuneIconClick");
			p.Do(Detail + " SliderChange");
			p.Do(Detail + " InvenDetailSell");
			Assert.Equal(750, Gold);
			Assert.Empty(Runes);
			Assert.False(Shown(Bag + "/m_enhanceRuneGrid/Rune" + rune));
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				Assert.Equal(750, Gold);
				Assert.Equal(5, Num("Player_3"));
				Assert.Empty(Runes);
			}
		}
	}

	// Job 22: each item action does what DetailInvenPanel.InvenDetailUse computes, and refuses where it does.
	[Fact]
	public void UseEachKindOfItem()
	{
		using (Play p = Town())
		{
			foreach (string name in new[] { "VipTicket", "MasuDungeonPotal" })
			{
				Give(name, 2);
			}
			foreach (string name in new[] { "ActionPointPotion", "LevelUpPotion", "StaminaPotion", "Summon3", "SummonSelect4", "DungeonPotal" })
			{
				Give(name, 1);
			}
			UserInfo.Instance.teamData.SavePlayerUnitIndex(Unit("PlayerDefender"));	// the class choice
			UserInfo.Instance.invenData.actionPoint = 5;
			p.Do("TownScene InvenEnter");
			System.Action<string> use = name =>
			{
				p.Do(Bag + " LineupAllItem");
				p.Do(Bag + "/m_invenGrid/" + name + " InvenClick");
				p.Do(Detail + " InvenDetailUse");
			};

			use("VipTicket");
			Assert.True(UserInfo.Instance.playerData.IsApplyVip());
			use("VipTicket");
			Assert.Equal(Txt("AlreadyVIP"), Popup());
			Assert.Equal(1, Num("VipTicket"));

			use("ActionPointPotion");	// the 5 points left are sold for 10 gold each, then the points are full
			Assert.Equal(UserInfo.Instance.playerData.maxActionPoint, UserInfo.Instance.invenData.actionPoint);
			Assert.Equal(50, Gold);
			Assert.Equal(0, Num("ActionPointPotion"));

			Assert.Equal(1, UserInfo.Instance.teamData.GetPlayerUnitSaveData()._level);
			use("LevelUpPotion");	// up to the player's level cap (3 on a new save)
			Assert.Equal(3, UserInfo.Instance.teamData.GetPlayerUnitSaveData()._level);
			Assert.Equal(0, Num("LevelUpPotion"));

			use("StaminaPotion");	// the code does nothing with it
			Assert.Equal(1, Num("StaminaPotion"));

			use("Summon3");	// one grade-1 soul stone
			Assert.Contains("SoulStone3", p.Screen(Bag + "/m_gainSoulStonePanel"));
			int got = 0;
			foreach (ItemScript stone in ScriptManager.Instance.GetItemListByType(ItemType.SoulStone))
			{
				got += stone._dropType == ItemDropType.Grade1 ? Num(stone._itemIndexName) : 0;
			}
			Assert.Equal(1, got);
			Assert.Equal(0, Num("Summon3"));

			use("SummonSelect4");
			p.Do(Detail + "/m_selectSoulStonePanel/m_soulStoneListGrid/Sindy_4 IconClick");
			p.Do(Detail + "/m_selectSoulStonePanel SelectSoulStoneOK");
			Assert.Equal(1, Num("Sindy_4"));
			Assert.Equal(0, Num("SummonSelect4"));

			use("DungeonPotal");
			p.Do(Bag + "/m_eventDungeonPotalPanel GoldDungeonOpen");
			Assert.Contains(Util.ChangeFromStageNameToStageIndex("GoldDungeon"), UserInfo.Instance.dungeonData.GetEventDungeonList());
			Assert.Equal(0, Num("DungeonPotal"));
			Assert.Contains("Gold Dungeon", p.Screen("TownScene/m_emergencyNoticePanel"));

			p.Do("TownScene InvenEnter");
			use("MasuDungeonPotal");
			Assert.True(UserInfo.Instance.dungeonData.IsOpenMasuDungeon());
			use("MasuDungeonPotal");
			Assert.Equal(Txt("AlreadyMasu"), Popup());
			Assert.Equal(1, Num("MasuDungeonPotal"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 23 and its ratios: 3 of an item make 1 of the next grade, 5 for grade-1 soul stones and rebirth stones; the upgrade
	// shows only from that many on, and the slider takes whole batches.
	[Theory]
	[InlineData("BlackRune", 3, "BlueRune")]
	[InlineData("Player_3", 5, "Player_4")]
	[InlineData("Player_4", 3, "Player_5")]
	[InlineData("RebirthStone", 5, "HighRebirthStone")]
	public void UpgradeItemsByTheirRatio(string from, int ratio, string to)
	{
		using (Play p = Town())
		{
			Give(from, ratio - 1);
			p.Do("TownScene InvenEnter");
			p.Do(Bag + " LineupAllItem");
			p.Do(Bag + "/m_invenGrid/" + from + " InvenClick");
			Assert.False(Shown(Detail + "/m_upgradeButton"));

			Give(from, 2 * ratio);
			p.Do(Bag + " LineupAllItem");
			p.Do(Bag + "/m_invenGrid/" + from + " InvenClick");
			Assert.True(Shown(Detail + "/m_upgradeButton"));
			p.Do(Detail + " InvenDetailUpgrade");
			string confirm = Detail + "/m_upgradeConfirmPanel";
			Assert.Equal(ratio.ToString(), Text(confirm + "/m_prevItemLabel"));
			Assert.Equal("1", Text(confirm + "/m_nextItemLabel"));
			p.Do("type " + confirm + "/m_slider 1");
			p.Do(confirm + " SliderChange");
			Assert.Equal("2", Text(confirm + "/m_nextItemLabel"));
			p.Do(confirm + " UpgradeConfirmOK");

			Assert.Equal(ratio - 1, Num(from));
			Assert.Equal(2, Num(to));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 24: ten thousand gold, doubling each time, buys 12 more places; short of gold the OK button is off.
	[Fact]
	public void ExpandTheBag()
	{
		using (Play p = Town())
		{
			Give("Gold", 15000);
			p.Do("TownScene InvenEnter");
			p.Do(Bag + " ExpansionInven");
			Assert.Equal("10000", Text(Bag + "/m_expansionInvenPanel/m_goldPriceLabel"));
			Assert.True(On(Bag + "/m_expansionInvenPanel/m_OKButton"));
			p.Do(Bag + "/m_expansionInvenPanel ExpansionInven");
			Assert.Equal(5000, Gold);
			Assert.Equal("2 62", Text(Bag + "/m_invenNumLabel"));

			p.Do(Bag + " ExpansionInven");
			Assert.Equal("20000", Text(Bag + "/m_expansionInvenPanel/m_goldPriceLabel"));
			Assert.False(On(Bag + "/m_expansionInvenPanel/m_OKButton"));
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				Assert.Equal(62, UserInfo.Instance.invenData.LoadInvenNum());
				Assert.Equal(1, UserInfo.Instance.invenData.LoadExpansionInvenNum());
				Assert.Equal(5000, Gold);
			}
		}
	}

	// Job 25: the bulk sale takes the runes the toggles let through and pays their prices.
	[Fact]
	public void BulkSellRunes()
	{
		using (Play p = Town())
		{
			int plain = Rune(ItemGrade.Normal, EnhanceStatusIndex.PhysicalDefence, 0);
			int strengthened = Rune(ItemGrade.Normal, EnhanceStatusIndex.PhysicalDefence, 3);
			int full = Rune(ItemGrade.Normal, EnhanceStatusIndex.MagicalDefence, 10);
			int high = Rune(ItemGrade.High, EnhanceStatusIndex.MagicalDefence, 0);
			int highest = Rune(ItemGrade.Highest, EnhanceStatusIndex.MagicalDefence, 0);
			string sell = Bag + "/m_lumpSellPanel";

			p.Do("TownScene InvenEnter");
			p.Do(Bag + " LumpSell");
			Assert.Equal("1", Text(sell + "/m_numRuneLabel"));	// normal, not strengthened
			p.Do("type " + sell + "/m_highToggle true");
			p.Do("type " + sell + "/m_includeStrengthenToggle true");
			p.Do(sell + " CheckSellCondition");
			Assert.Equal("3", Text(sell + "/m_numRuneLabel"));
			p.Do(sell + " LumpSellOK");

			Assert.Equal(500 + 500 + 2000, Gold);
			Assert.Equal(new[] { full, highest }, new List<int>(Runes.Keys).ToArray());
			Assert.Contains("3000", Popup());
			Assert.False(Shown(Bag + "/m_enhanceRuneGrid/Rune" + plain));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 26 and the shop's prices: twelve drawn entries, each at its price less its discount (0 or 10-50 %), 1-5 in stock;
	// a purchase pays the discounted price and takes one off the stock, which is saved with the purchase.
	[Fact]
	public void BuyInTheShop()
	{
		using (Play p = Town())
		{
			Give("Gold", 100000);
			Give("Crystal", 1000);
			p.Do("TownScene ShopEnter");
			List<ShopPanel.ShopInfo> stock = ShopPanel.Instance.m_shopInfoList[ShopCategory.Gold];
			Assert.Equal(12, stock.Count);
			int pick = -1;
			for (int i = 0; i < stock.Count; ++i)
			{
				EventShopData data = UserInfo.Instance.shopData.GetEventShopList(ShopCategory.Gold)[i];
				Assert.Contains(stock[i]._discount, new[] { 0, 10, 20, 30, 40, 50 });
				Assert.InRange(data._sellNum, 1, 5);
				int price = Mathf.CeilToInt(stock[i]._requireNum * (100 - stock[i]._discount) / 100f);
				Assert.Equal(Util.ThousandComma(price), Text(Shop + "/m_shopList" + i + "/m_priceText"));
				if (pick < 0 && stock[i]._requireIndex == Item("Gold") && Num(ScriptManager.Instance.GetItemScript(stock[i]._buyIndex)._itemIndexName) == 0)
				{
					pick = i;
				}
			}
			ShopPanel.ShopInfo info = stock[pick];
			string buy = ScriptManager.Instance.GetItemScript(info._buyIndex)._itemIndexName;
			int cost = Mathf.CeilToInt(info._requireNum * (100 - info._discount) / 100f);
			int left = UserInfo.Instance.shopData.GetEventShopSellNum(ShopCategory.Gold, pick);

			p.Do(Shop + "/m_shopList" + pick + " ShopBuyClick");
			Assert.Equal("-" + Util.ThousandComma(cost), Text(Shop + "/m_comfirmPanel/m_afterPriceMinusLabel"));
			p.Do(Shop + "/m_comfirmPanel CompleteTrade");
			Assert.Equal(100000 - cost, Gold);
			Assert.Equal(info._buyNum, Num(buy));
			Assert.Equal(left - 1, UserInfo.Instance.shopData.GetEventShopSellNum(ShopCategory.Gold, pick));
			Assert.Equal(1, UserInfo.Instance.playerData.numBuyShop);
			for (int i = 1; i < left; ++i)
			{
				p.Do(Shop + "/m_shopList" + pick + " ShopBuyClick");
				p.Do(Shop + "/m_comfirmPanel CompleteTrade");
			}
			Assert.True(Shown(Shop + "/m_shopList" + pick + "/m_soldOutSprite"));
			Assert.False(On(Shop + "/m_shopList" + pick + "/m_button"));
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				again.Do("TownScene ShopEnter");
				Assert.Equal(info._buyIndex, ShopPanel.Instance.m_shopInfoList[ShopCategory.Gold][pick]._buyIndex);
				Assert.Equal(0, UserInfo.Instance.shopData.GetEventShopSellNum(ShopCategory.Gold, pick));
				Assert.True(Shown(Shop + "/m_shopList" + pick + "/m_soldOutSprite"));
				Assert.Equal(100000 - cost * left, Gold);
			}
		}
	}

	// Job 27: three free refreshes, then gold or crystals; each draws the stock again and counts, saved.
	[Fact]
	public void RefreshTheShopStock()
	{
		using (Play p = Town())
		{
			Give("Gold", 100);
			Give("Crystal", 1);
			p.Do("TownScene ShopEnter");
			string refresh = Shop + "/m_refreshConfirm";
			for (int i = 3; i > 0; --i)
			{
				p.Do(Shop + " ClickRefreshShop");
				Assert.Equal(i.ToString(), Text(refresh + "/m_freeLabel"));
				Assert.True(On(refresh + "/m_freeButton"));
				Assert.False(On(refresh + "/m_goldButton"));
				p.Do(refresh + " FreeClick");
				Assert.Equal(i - 1, UserInfo.Instance.shopData.GetShopSaveData().freeShopRefreshNum);
				Assert.Equal(12, ShopPanel.Instance.m_shopInfoList[ShopCategory.Gold].Count);
			}

			p.Do(Shop + " ClickRefreshShop");
			Assert.Equal("0", Text(refresh + "/m_freeLabel"));
			Assert.False(On(refresh + "/m_freeButton"));
			Assert.Equal("x 100", Text(refresh + "/m_goldLabel"));
			Assert.Equal("x 1", Text(refresh + "/m_crystalLabel"));
			p.Do(refresh + " GoldClick");
			Assert.Equal(0, Gold);
			p.Do(Shop + " ClickRefreshShop");
			Assert.False(On(refresh + "/m_goldButton"));	// 200 now, none left
			p.Do(refresh + " CrystalClick");
			Assert.Equal(0, Num("Crystal"));
			p.Do(Shop + " ClickRefreshShop");
			Assert.False(On(refresh + "/m_goldButton"));
			Assert.False(On(refresh + "/m_crystalButton"));
			Assert.Equal("x 2", Text(refresh + "/m_crystalLabel"));
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				ShopSaveData save = UserInfo.Instance.shopData.GetShopSaveData();
				Assert.Equal(new[] { 0, 1, 1 }, new[] { save.freeShopRefreshNum, save.useRefresh, save.useCrystalRefresh });
			}
		}
	}

	// The refresh's price: 100 gold doubling with each gold refresh up to 128000, or one crystal more each time up to 20.
	[Fact]
	public void RefreshCostsDoubleAndStopAtTheirCaps()
	{
		using (Play p = Town())
		{
			Give("Gold", 1000000);
			Give("Crystal", 1000);
			for (int i = 0; i < 3; ++i)
			{
				UserInfo.Instance.shopData.UseFreeRefreshNum();
			}
			p.Do("TownScene ShopEnter");
			int[] gold = { 100, 200, 400, 800, 1600, 3200, 6400, 12800, 25600, 51200, 102400, 128000, 128000 };
			for (int n = 0; n < 21; ++n)
			{
				p.Do(Shop + " ClickRefreshShop");
				Assert.Equal("x " + gold[Mathf.Min(n, gold.Length - 1)], Text(Shop + "/m_refreshConfirm/m_goldLabel"));
				Assert.Equal("x " + Mathf.Min(n + 1, 20), Text(Shop + "/m_refreshConfirm/m_crystalLabel"));
				p.Do(Shop + "/m_refreshConfirm ClickCancelRefresh");
				UserInfo.Instance.shopData.UseRefreshNum();
				UserInfo.Instance.shopData.UseCrystalRefreshNum();
			}
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 28: the cash tab asks the store (AndroidManager) for the products; a purchase ends unpaid with the game's message.
	[Fact]
	public void CashTabListsTheStoreProductsAndAPurchaseEndsUnpaid()
	{
		using (Play p = Town())
		{
			p.Do("TownScene ShopEnter");
			p.Do(Shop + "/m_menuButtonList/Cash ClickCategory");
			p.Do("frames 2");
			List<ShopPanel.ShopInfo> cash = ShopPanel.Instance.m_shopInfoList[ShopCategory.Cash];
			Assert.Equal((int)CashPruductIndex.Max, cash.Count);
			Assert.False(Shown(Shop + "/m_waitPanel"));
			Assert.Equal(new[] { "crystal50", "vipticket" }, new[] { cash[0]._productId, cash[7]._productId });
			Assert.Equal(new[] { 50, Item("Crystal") }, new[] { cash[0]._buyNum, cash[0]._buyIndex });
			Assert.Equal("VIP Ticket", Text(Shop + "/m_shopList7/m_name"));

			p.Do(Shop + "/m_shopList0 ShopBuyClick");
			p.Do(Shop + "/m_comfirmPanel CompleteTrade");
			p.Do("frames 2");
			Assert.Equal(Txt("PurchaseItemFail"), Text(Shop + "/m_resultPanel/m_text"));
			Assert.Equal(0, Num("Crystal"));
			Assert.Equal(0, UserInfo.Instance.playerData.GetBuyCrystal());
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 28, paid: only where the test itself sets the store stand-in to pay, the crystals arrive and the purchase is counted.
	[Fact]
	public void CashPurchasePaysOnlyWhenTheTestSetsTheStoreToPay()
	{
		using (Play p = Town())
		{
			p.Do("TownScene ShopEnter");
			p.Do(Shop + "/m_menuButtonList/Cash ClickCategory");
			p.Do("frames 2");
			p.Do(Shop + "/m_shopList1 ShopBuyClick");
			GoogleIAB.PaidByTest = true;
			try
			{
				p.Do(Shop + "/m_comfirmPanel CompleteTrade");
				p.Do("frames 2");
			}
			finally
			{
				GoogleIAB.PaidByTest = false;
			}
			Assert.Equal(Txt("PurchaseItemSuccess"), Text(Shop + "/m_resultPanel/m_text"));
			Assert.Equal(120, Num("Crystal"));
			Assert.Equal(120, UserInfo.Instance.playerData.GetBuyCrystal());
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 29: a rune costs a black rune and 2000 gold; x10 ten of each; a made rune can be sold at once or kept (saved).
	[Fact]
	public void MakeRunesOneAndTen()
	{
		using (Play p = Town())
		{
			Give("BlackRune", 11);
			Give("Gold", 22000);
			p.Do("TownScene LaboratoryEnter");
			string make = Lab + "/m_makeRunePanel";
			Assert.True(On(make + "/m_makeButton"));
			Assert.True(On(make + "/m_10makeButton"));

			Random.InitState(29);
			p.Do(make + " MakeRune");
			Assert.Single(Runes);
			EnhanceRuneSaveData made = new List<EnhanceRuneSaveData>(Runes.Values)[0];
			Assert.Equal(ItemGrade.Normal, made._itemGrade);	// the tutorial's quest is running: the code makes it a common one
			Assert.Equal(Item("EnhanceRune1"), made._itemIndex);
			Assert.Equal(new[] { 10, 20000 }, new[] { Num("BlackRune"), Gold });
			Assert.Equal(ScriptManager.Instance.GetItemScript(made._itemIndex)._itemName, Text(Lab + "/m_gainEnhanceRunePanel/m_gainLabel"));
			p.Do(Lab + "/m_gainEnhanceRunePanel SellEnhanceRune");
			Assert.Empty(Runes);
			Assert.Equal(20500, Gold);

			p.Do(make + " Make10Rune");
			Assert.Equal(10, Runes.Count);
			Assert.Equal(new[] { 0, 500 }, new[] { Num("BlackRune"), Gold });
			Assert.False(On(make + "/m_makeButton"));
			int first = new List<int>(Runes.Keys)[0];
			int price = ScriptManager.Instance.GetItemScript(Runes[first]._itemIndex)._price;
			p.Do(Lab + "/m_gain10EnhanceRunePanel/m_makeRuneList0 Sell");
			Assert.Equal(500 + price, Gold);
			p.Do(Lab + "/m_gain10EnhanceRunePanel GainEnhanceRuneOK");
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				Assert.Equal(9, Runes.Count);
				Assert.False(Runes.ContainsKey(first));
			}
		}
	}

	// The odds x10 making draws with: 80/15/5 for common/fine/superior, 5 % for a support stat.
	[Fact]
	public void MadeRuneGradesFollowTheirOdds()
	{
		using (Play p = Town())
		{
			Give("BlackRune", 100);
			Give("Gold", 200000);
			UserInfo.Instance.invenData.SaveInvenNum(1000);
			p.Do("TownScene LaboratoryEnter");
			MakeRunePanel make = LaboratoryPanel.Instance.m_makeRunePanel;
			Random.InitState(16);
			for (int i = 0; i < 10; ++i)
			{
				make.Make10Rune();
			}
			Dictionary<ItemGrade, int> count = new Dictionary<ItemGrade, int> { { ItemGrade.Normal, 0 }, { ItemGrade.High, 0 }, { ItemGrade.Highest, 0 } };
			int support = 0;
			foreach (EnhanceRuneSaveData rune in Runes.Values)
			{
				count[rune._itemGrade]++;
				Assert.Equal(Util.GetEnhanceRuneItemIndexByGrade(rune._itemGrade), rune._itemIndex);
				support += rune._supportStatus[0] != null ? 1 : 0;
			}
			Assert.Equal(100, count[ItemGrade.Normal] + count[ItemGrade.High] + count[ItemGrade.Highest]);
			Assert.InRange(count[ItemGrade.Normal], 62, 98);	// 80 expected; 4.5 standard deviations each way
			Assert.InRange(count[ItemGrade.High], 1, 31);	// 15
			Assert.InRange(count[ItemGrade.Highest], 0, 15);	// 5
			Assert.InRange(support, 0, 15);	// 5
			Assert.Equal(new[] { 0, 0 }, new[] { Num("BlackRune"), Gold });
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 30: two strengthened runes of one grade fuse: the first keeps its stat less the second's level (at most 5), the
	// second's stat rides along; 10000 gold and 4000 soul for common runes.
	[Fact]
	public void CompositeRunes()
	{
		using (Play p = Town())
		{
			Give("Gold", 10000);
			Give("Soul", 4000);
			int main = Rune(ItemGrade.Normal, EnhanceStatusIndex.MagicalDefence, 7);
			int material = Rune(ItemGrade.Normal, EnhanceStatusIndex.PhysicalDefence, 6);
			int rare = Rune(ItemGrade.High, EnhanceStatusIndex.PhysicalDefence, 1);
			int rare2 = Rune(ItemGrade.High, EnhanceStatusIndex.MagicalDefence, 2);
			int raw = Rune(ItemGrade.Normal, EnhanceStatusIndex.PhysicalDefence, 0);
			string composite = Lab + "/m_compositeRunePanel";
			p.Do("TownScene LaboratoryEnter");
			p.Do(Lab + " CompositeRune");
			Assert.False(Shown(composite + "/m_enhanceRuneGrid/Rune" + raw));	// a rune never strengthened is not offered

			p.Do(composite + "/m_enhanceRuneGrid/Rune" + main + " EnhanceRuneIconClick");
			p.Do(composite + "/m_enhanceRuneGrid/Rune" + rare + " EnhanceRuneIconClick");
			Assert.Equal(Txt("EnhanceError2"), Popup());	// grades differ
			p.Do(composite + "/m_enhanceRuneGrid/Rune" + material + " EnhanceRuneIconClick");
			Assert.True(On(composite + "/m_compositeButton"));
			Assert.Contains("10000", p.Screen(composite + "/m_goldIcon"));
			p.Do(composite + " RuneCompositeOK");

			Assert.Equal(new[] { 0, 0 }, new[] { Gold, Num("Soul") });
			Assert.False(Runes.ContainsKey(main) || Runes.ContainsKey(material));
			Assert.Equal(4, Runes.Count);
			EnhanceRuneSaveData fused = null;
			foreach (EnhanceRuneSaveData rune in Runes.Values)
			{
				fused = rune.IsComposite() ? rune : fused;
			}
			Assert.Equal(EnhanceStatusIndex.MagicalDefence, fused._mainStatus[0]._status);
			Assert.Equal(2, fused._mainStatus[0]._level);
			Assert.Equal(EnhanceStatusIndex.PhysicalDefence, fused._mainStatus[1]._status);
			Assert.Equal(5, fused._mainStatus[1]._level);
			Assert.Contains("+7", p.Screen(Lab + "/m_gainEnhanceRunePanel/m_gainItem"));
			p.Do(Lab + "/m_gainEnhanceRunePanel SellEnhanceRune");	// sells the fused rune, not another
			Assert.Equal(3, Runes.Count);
			Assert.DoesNotContain(fused, Runes.Values);

			p.Do(composite + "/m_enhanceRuneGrid/Rune" + rare + " EnhanceRuneIconClick");
			p.Do(composite + "/m_enhanceRuneGrid/Rune" + rare2 + " EnhanceRuneIconClick");
			Assert.Contains("100000", p.Screen(composite + "/m_goldIcon"));	// rare runes: 100000 gold, 40000 soul, not there
			Assert.False(On(composite + "/m_compositeButton"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 31: strengthening costs soul and a colored rune by grade and level; while a quest runs (a new player's tutorial) it
	// always succeeds, as StrengthenRunePanel.RuneStrengthenOK says; the level is saved.
	[Fact]
	public void StrengthenARune()
	{
		using (Play p = Town())
		{
			Give("Soul", 200);
			Give("BlackRune", 1);
			int rune = Rune(ItemGrade.Normal, EnhanceStatusIndex.PhysicalDefence, 0);
			string panel = Lab + "/m_strengthenRunePanel";
			p.Do("TownScene LaboratoryEnter");
			p.Do(Lab + " StrengthenRune");
			p.Do(panel + "/m_enhanceRuneGrid/Rune" + rune + " EnhanceRuneIconClick");
			Assert.Equal("0 94 0", Text(panel + "/m_strengthenLabel"));	// level, success %, bonus
			Assert.Contains("IconBlackRune", p.Screen(panel + "/m_materialRune"));
			Assert.True(On(panel + "/m_strengthenButton"));
			Random.InitState(31);
			p.Do(panel + " RuneStrengthenOK");
			p.Do("frames 30");	// the gauge fills, then EndEffect

			Assert.Equal(1, Runes[rune]._mainStatus[0]._level);
			Assert.Equal(new[] { 0, 0 }, new[] { Num("Soul"), Num("BlackRune") });
			Assert.Equal("1 88 0", Text(panel + "/m_strengthenLabel"));
			Assert.False(On(panel + "/m_strengthenButton"));	// 400 soul needed now
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				Assert.Equal(1, Runes[rune]._mainStatus[0]._level);
			}
		}
	}

	// Job 32: four +10 common runes (five fine, three superior) make one rune of the next grade with the first one's stat; while
	// a quest runs (a new player's tutorial), GainEnhanceRunePanel makes it a common one.
	[Fact]
	public void EvolveRunes()
	{
		using (Play p = Town())
		{
			List<int> full = new List<int>();
			for (int i = 0; i < 4; ++i)
			{
				full.Add(Rune(ItemGrade.Normal, i == 0 ? EnhanceStatusIndex.MagicalDefence : EnhanceStatusIndex.PhysicalDefence, 10));
			}
			int rare = Rune(ItemGrade.High, EnhanceStatusIndex.PhysicalDefence, 10);
			int low = Rune(ItemGrade.Normal, EnhanceStatusIndex.PhysicalDefence, 9);
			string panel = Lab + "/m_evolutionRunePanel";
			p.Do("TownScene LaboratoryEnter");
			p.Do(Lab + " EvolutionRune");
			Assert.False(Shown(panel + "/m_enhanceRuneGrid/Rune" + low));
			p.Do(panel + "/m_enhanceRuneGrid/Rune" + full[0] + " EnhanceRuneIconClick");
			Assert.False(Shown(panel + "/m_materialList4"));	// four places for common runes
			p.Do(panel + "/m_enhanceRuneGrid/Rune" + rare + " EnhanceRuneIconClick");
			Assert.Equal(Txt("EnhanceError2"), Popup());
			for (int i = 1; i < 4; ++i)
			{
				Assert.False(On(panel + "/m_evolutionButton"));
				p.Do(panel + "/m_enhanceRuneGrid/Rune" + full[i] + " EnhanceRuneIconClick");
			}
			Assert.True(On(panel + "/m_evolutionButton"));
			p.Do(panel + " RuneEvolutionOK");

			Assert.Equal(3, Runes.Count);
			EnhanceRuneSaveData evolved = null;
			foreach (KeyValuePair<int, EnhanceRuneSaveData> rune in Runes)
			{
				evolved = rune.Key != rare && rune.Key != low ? rune.Value : evolved;
			}
			ItemGrade grade = QuestManager.Instance.IsStartQuest() ? ItemGrade.Normal : ItemGrade.High;
			Assert.Equal(grade, evolved._itemGrade);
			Assert.Equal(Util.GetEnhanceRuneItemIndexByGrade(grade), evolved._itemIndex);
			Assert.Equal(EnhanceStatusIndex.MagicalDefence, evolved._mainStatus[0]._status);
			Assert.Equal(0, evolved._mainStatus[0]._level);
			Assert.Equal(ScriptManager.Instance.GetItemScript(evolved._itemIndex)._itemName, Text(Lab + "/m_gainEnhanceRunePanel/m_gainLabel"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// The bag's limit: a full bag refuses a new kind of item from the shop and x10 rune making, but takes more of a kind it
	// holds; an expansion costs 10000 x 2^n up to 1280000, and none is sold once it would reach 1000 places.
	[Fact]
	public void AFullBagRefusesNewThingsAndExpansionHasItsLimits()
	{
		using (Play p = Town())
		{
			Give("Gold", 100000);
			Give("BlackRune", 10);
			Give("Crystal", 1000);
			while (UserInfo.Instance.invenData.GetTotalNum() + Runes.Count < 50)
			{
				Rune(ItemGrade.Normal, EnhanceStatusIndex.PhysicalDefence, 0);
			}
			p.Do("TownScene InvenEnter");
			Assert.Equal(Color.red, GameObject.Find(Bag + "/m_invenNumLabel").GetComponent<CustomLabel>().color);

			p.Do("TownScene ShopEnter");
			List<ShopPanel.ShopInfo> stock = ShopPanel.Instance.m_shopInfoList[ShopCategory.Gold];
			int fresh = stock.FindIndex(s => Num(ScriptManager.Instance.GetItemScript(s._buyIndex)._itemIndexName) == 0);
			p.Do(Shop + "/m_shopList" + fresh + " ShopBuyClick");
			p.Do(Shop + "/m_comfirmPanel CompleteTrade");
			Assert.Equal(Txt("NoInvenNum"), Popup());
			Assert.True(On(Shop + "/m_comfirmPanel/m_cancelButton"));
			Assert.Equal(0, Num(ScriptManager.Instance.GetItemScript(stock[fresh]._buyIndex)._itemIndexName));
			Assert.Equal(100000, Gold);

			UserInfo.Instance.invenData.AddItem(stock[fresh]._buyIndex, 1);	// now held: more of it still fits
			p.Do("TownScene ShopEnter");
			p.Do(Shop + "/m_shopList" + fresh + " ShopBuyClick");
			p.Do(Shop + "/m_comfirmPanel CompleteTrade");
			Assert.Equal(1 + stock[fresh]._buyNum, UserInfo.Instance.invenData.GetNumItem(stock[fresh]._buyIndex));

			p.Do("TownScene LaboratoryEnter");
			int runes = Runes.Count;
			p.Do(Lab + "/m_makeRunePanel Make10Rune");
			Assert.Equal(Txt("NoInvenNum"), Popup());
			Assert.Equal(runes, Runes.Count);
			Assert.Equal(10, Num("BlackRune"));

			int[] price = { 10000, 20000, 40000, 80000, 160000, 320000, 640000, 1280000, 1280000, 1280000, 1280000, 1280000 };
			p.Do("TownScene InvenEnter");
			for (int n = 0; n < price.Length; ++n)
			{
				p.Do(Bag + " ExpansionInven");
				Assert.Equal(price[n].ToString(), Text(Bag + "/m_expansionInvenPanel/m_goldPriceLabel"));
				p.Do(Bag + "/m_expansionInvenPanel CancelButton");
				UserInfo.Instance.invenData.AddInvenNum();
			}
			UserInfo.Instance.invenData.SaveInvenNum(988);
			p.Do(Bag + " ExpansionInven");
			Assert.Equal(Txt("NoExpansionInven"), Popup());
			Assert.Empty(Engine.Exceptions);
		}
	}
}
