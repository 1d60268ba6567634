/*
 * Gives a GuiPanel one click handler for each of four language buttons: Korean, Japanese, Chinese
 * and English.
 */
using UnityEngine;

public class SelectLanguage : GuiPanel
{
    public void SelectKorean()
    {
        
    }

    public void SelectJapanese()
    {
        
    }

    public void SelectChinese()
    {
        
    }

    public void SelectEnglish()
    {
        
    }
}
