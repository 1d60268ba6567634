/*
 * Offers review choices. OpenPanel shows the Google Play button, hides the iOS one, and shows a
 * third store button only for Korean. Every choice, including declining, closes the panel and
 * broadcasts ReviewEnd; the store buttons open their store page first.
 */
using UnityEngine;

public class ReviewPanel : GuiPanel 
{
    public CustomButton m_naverButton;
    public CustomButton m_googleButton;
    public CustomButton m_iosButton;
    
	public void OpenPanel()
    {
        this.ShowPanel();
        
        // The third store button appears only when the language is Korean.
        if (ScriptManager.Instance.languageIndex == LanguageIndex.Korean 
            || ScriptManager.Instance.languageIndex == LanguageIndex.Korean)
        {
            m_naverButton.SetActive(true);
        }
        else
        {
            m_naverButton.SetActive(false);
        }
        
        m_googleButton.SetActive(true);
        m_iosButton.SetActive(false);
	}

    public override void ClosePanel()
    {
        base.ClosePanel();
    }
    
    public void NoReview()
    {
        this.ClosePanel();
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ReviewEnd);
    }

    /// <summary>
    /// Listeners receive the same ReviewEnd message whether the player opens a store page or
    /// declines.
    /// </summary>
    public void GoogleButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=APP_ID");

        this.ClosePanel();
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ReviewEnd);
    }

    public void NaverButton()
    {
        Application.OpenURL("http://nstore.naver.com/appstore/web/detail.nhn?productNo=PRODUCT_NO");

        this.ClosePanel();
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ReviewEnd);
    }

    /// <summary>
    /// Closes before opening the page, unlike the other store handlers, but still ends by
    /// broadcasting ReviewEnd.
    /// </summary>
    public void IosButton()
    {
        this.ClosePanel();
        Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=[APP_ID]&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software");
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ReviewEnd);
    }
}
