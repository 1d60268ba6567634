/*
 * Shows a before-and-after view of a shop trade and carries it out. OpenPanel copies the ShopInfo,
 * reads the held counts of the price item and the bought item, and fills the labels with the
 * discounted cost and the resulting counts. Cash trades hide the price item and show the store
 * price instead. CompleteTrade either starts an in-app purchase, whose result comes back to
 * PurchaseItemResult, or checks inventory space and asks ShopPanel to finish the trade at
 * m_arrayIndex. The cash path reaches ShopPanel.CompleteTrade only when the purchase succeeds.
 */
using UnityEngine;

public class ConfirmTradePanel : GuiPanel
{
    /// <summary>
    /// The trade's position in the shop list, passed back to ShopPanel.CompleteTrade.
    /// </summary>
    private int m_arrayIndex = 0;

    public ItemIcon m_prevPriceItem;
    public CustomLabel m_prevPriceNameLabel;
    public CustomLabel m_prevPriceNumLabel;

    public ItemIcon m_prevBuyItem;
    public CustomLabel m_prevBuyNameLabel;
    public CustomLabel m_prevBuyNumLabel;

    public ItemIcon m_afterPriceItem;
    public CustomLabel m_afterPriceNameLabel;
    public CustomLabel m_afterPriceMinusLabel;
    public CustomLabel m_afterPriceNumLabel;

    public ItemIcon m_afterBuyItem;
    public CustomLabel m_afterBuyNameLabel;
    public CustomLabel m_afterBuyPlusLabel;
    public CustomLabel m_afterBuyNumLabel;

    public UISprite m_discountSprite;
    public CustomLabel m_discountLabel;

    public CustomButton m_cancelButton;
    public CustomButton m_buyButton;

    /// <summary>
    /// Filled through CopyData in OpenPanel and read later by CompleteTrade.
    /// </summary>
    private ShopPanel.ShopInfo m_shopInfo = default(ShopPanel.ShopInfo);

    private DelegateInappBuyResult m_inappBuyResult;

    public void OpenPanel(int arrayIndex, ShopPanel.ShopInfo shopInfo)
    {
        ShowPanel();

        // Created once and reused as the purchase result callback.
        if (this.m_inappBuyResult == null)
            this.m_inappBuyResult = new DelegateInappBuyResult(this.PurchaseItemResult);

        m_arrayIndex = arrayIndex;
        this.m_shopInfo.CopyData(shopInfo);

        int prevPrice = UserInfo.Instance.invenData.GetNumItem(shopInfo._requireIndex);
        int prevBuy = UserInfo.Instance.invenData.GetNumItem(shopInfo._buyIndex);

        ItemScript priceScript = ScriptManager.Instance.GetItemScript(shopInfo._requireIndex);
        ItemScript buyScript = ScriptManager.Instance.GetItemScript(shopInfo._buyIndex);

        // A discount of 0 hides the discount tag; any other value shows it together with the
        // number.
        if (shopInfo._discount == 0)
        {
            this.m_discountLabel.gameObject.SetActive(false);
            this.m_discountSprite.gameObject.SetActive(false);
        }
        else
        {
            this.m_discountLabel.gameObject.SetActive(true);
            this.m_discountSprite.gameObject.SetActive(true);
            m_discountLabel.SetTextScriptArgument(new object[] { shopInfo._discount });
        }

        // A cash trade has no held price item, so that count is hidden.
        if (shopInfo._shopCategory == ShopCategory.Cash)
        {
            m_prevPriceItem.SetActive(false);
            m_prevPriceNameLabel.SetActive(false);
            m_prevPriceNumLabel.SetActive(false);
        }
        else
        {
            m_prevPriceItem.SetActive(true);
            m_prevPriceNameLabel.SetActive(true);
            m_prevPriceNumLabel.SetActive(true);

            m_prevPriceItem.SetIcon(shopInfo._requireIndex);
            m_prevPriceNameLabel.SetTextArgument("{0}", priceScript._itemName);
            m_prevPriceNumLabel.SetTextArgument("{0}", Util.ThousandComma(prevPrice));
        }
   
        m_prevBuyItem.SetIcon(shopInfo._buyIndex);
        m_prevBuyNameLabel.SetTextArgument("{0}", buyScript._itemName);
        m_prevBuyNumLabel.SetTextArgument("{0}", Util.ThousandComma(prevBuy));
        m_afterPriceItem.SetIcon(shopInfo._requireIndex);
        m_afterPriceNameLabel.SetText(priceScript._itemName);
        m_buyButton.SetEnable(true);
        m_cancelButton.SetEnable(true);
      
        // _discount acts as a percent off _requireNum. For example, 150 with a discount of 15
        // gives 150 * 85 * 0.01 = 127.5 before Util.Upper.
        int price = Util.Upper(shopInfo._requireNum * (100 - shopInfo._discount) * 0.01f);

        // Without in-app support, the failure result is shown and buying is disabled, but the rest
        // of the view is still filled.
        if (shopInfo._shopCategory == ShopCategory.Cash)
        {
            if (!UserInfo.Instance.enableInapp)
            {
                ShopPanel.Instance.m_resultPanel.SetActive(true, "InappResult", "InappFail");
                ShopPanel.Instance.m_resultPanel.SetEnableButton(true);
                this.m_buyButton.SetEnable(false);
            }

            // Cash trades show the store price on both labels. Item trades show the cost and the
            // count left after paying, so holding 1000 with a cost of 128 shows -128 and 872.
            m_afterPriceMinusLabel.SetTextArgument("-{0}", shopInfo._price);
            m_afterPriceNumLabel.SetTextArgument("-{0}", shopInfo._price);
        }
        else
        {
            m_afterPriceMinusLabel.SetTextArgument("-{0}", Util.ThousandComma(price));
            m_afterPriceNumLabel.SetTextArgument("{0}", Util.ThousandComma(prevPrice - price));
        }

        m_afterBuyItem.SetIcon(shopInfo._buyIndex);
        m_afterBuyNameLabel.SetText(buyScript._itemName);
        m_afterBuyPlusLabel.SetTextArgument("+{0}", Util.ThousandComma(shopInfo._buyNum));
        m_afterBuyNumLabel.SetTextArgument("{0}", Util.ThousandComma(prevBuy + shopInfo._buyNum));    
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    /// <summary>
    /// The buttons are disabled while the trade runs; the item path turns them back on and stops if
    /// the bought item cannot be added to the inventory.
    /// </summary>
    private void CompleteTrade()
    {
        this.m_buyButton.SetEnable(false);
        this.m_cancelButton.SetEnable(false);

        if (m_shopInfo._shopCategory == ShopCategory.Cash)
        {     
            AndroidManager.Instance.PurchaseItem(this.m_shopInfo._productId, this.m_inappBuyResult);
        }
        else
        {
            if (!UserInfo.Instance.invenData.IsEnableGainItem(this.m_shopInfo._buyIndex))
            {
                PopupInfo.Instance.SetTextIndex("NoInvenNum");
                this.m_buyButton.SetEnable(true);
                this.m_cancelButton.SetEnable(true);
                return;
            }          
            ShopPanel.Instance.CompleteTrade(m_arrayIndex);
            ClosePanel();
        }
    }

    private void CancelTrade()
    {
        ClosePanel();
    }

    /// <summary>
    /// Shows success or failure in the shop's result panel, and only success calls
    /// ShopPanel.CompleteTrade. Either way, the shop's confirm panel is then closed.
    /// </summary>
    private void PurchaseItemResult(bool result)
    {
        this.m_buyButton.SetEnable(false);
        this.m_buyButton.SetEnable(false);

        if (result)
        {
            ShopPanel.Instance.m_resultPanel.SetActive(true, "InappResult", "PurchaseItemSuccess");
            ShopPanel.Instance.m_resultPanel.SetEnableButton(true);

            ShopPanel.Instance.CompleteTrade(m_arrayIndex);
        }
        else
        {
            ShopPanel.Instance.m_resultPanel.SetActive(true, "InappResult", "PurchaseItemFail");
            ShopPanel.Instance.m_resultPanel.SetEnableButton(true);
        }

        ShopPanel.Instance.m_comfirmPanel.ClosePanel();
    }
}
