/*
 * One row in a rune sale list. SetRuneIcon binds the row to a rune and re-enables its sell button.
 * Sell disables the button, so a row cannot sell twice until it is rebound, then removes the rune,
 * adds its price to gold and reports the amount.
 */
using UnityEngine;

public class MakeRuneList : MonoBehaviour
{
	public int _arrayIndex{get;set;}
	
	public bool _sell{get;set;}
	
	public EnhanceRuneIcon m_runeIcon;
	
	public CustomButton m_sellButton;
	
	public void SetRuneIcon(int arrayIndex, int arrayRuneIndex)
	{
		_arrayIndex = arrayIndex;
		_sell = false;
		
		m_runeIcon.SetIcon(arrayRuneIndex, null);
		
		m_sellButton.SetEnable(true);
	}
	
	public void Sell()
	{
		_sell = true;
		
		m_sellButton.SetEnable(false);
		
		// The rune is removed by the icon's own index, not by _arrayIndex.
		UserInfo.Instance.enhanceRuneData.UseItem(m_runeIcon._arrayIndex);
		
		ItemScript itemScript = ScriptManager.Instance.GetItemScript(m_runeIcon._itemIndex);
		UserInfo.Instance.invenData.gold += itemScript._price;
		PopupInfo.Instance.SetTextIndexArgument("SellEnhanceRune", new object[]{itemScript._price});
		
		SoundManager.Instance.PlayActionSound( "LevelUp" );
	}
}
