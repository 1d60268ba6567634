/*
 * Coupon entry dialog: OK opens a wait-response box when the input is non-empty. The success and
 * failure callbacks destroy that box, and the success callback also logs the details it receives.
 */
using UnityEngine;
 
public class InputCouponPanel : GuiPanel {

    GameObject m_responseBox = null;

    public UIInput m_inputBox;

 
    public override void Awake()
    {
        base.Awake();
    }

    public void OpenPanel()
    {
        ShowPanel();
    }
    
    void OK()
    {
        string coupon = m_inputBox.value;
        
        // Empty input returns before any box is opened, so the callbacks have nothing to destroy.
        if(coupon == string.Empty)
            return;

        // The reference is kept so OnCouponSuccess or OnCouponFailed can destroy this box.
        m_responseBox = ResourceManager.Instance.OpenWaitResponseBox();
    }

    void Cancel()
    {
        ClosePanel();
    }

    public void OnCouponSuccess(string msg, int itemKey, string itemName, long quantity)
    {
        LogSystem.Instance.Log(string.Format("msg={0}, itemKet={1}, itemName={2}, quantity={3}", msg, itemKey, itemName, quantity));
        Destroy(m_responseBox);
    }

    public void OnCouponFailed(string msg)
    {
        Destroy(m_responseBox);
    }
}
