/*
 * Builds one material row with the required and owned counts and returns whether the owned count
 * covers the requirement; a null inventory entry counts as zero owned.
 */
using UnityEngine;

public class CombinationList : MonoBehaviour
{
	public ItemIcon m_itemIcon;
	public CustomLabel m_requireNumLabel;
	public CustomLabel m_gainNumLabel;
    
    public int itemIndex
    {
		get; set;
	}
	
	public bool SetIcon(int index, int requireNum, InvenSaveData data)
	{
		itemIndex = index;
		m_requireNumLabel.SetTextArgument("X{0}", requireNum);
		
		int gainNum = 0;
		if(data != null)
		{
		    gainNum = data.num;
		}
		
		m_gainNumLabel.SetTextScriptArgument(gainNum);
		
		m_itemIcon.SetIcon(index, 0, null);
		
		// Owning exactly the required amount passes: 3 of 3 returns true, 2 of 3 returns false.
		if(gainNum >= requireNum)
		{
		    m_gainNumLabel.color = Color.white;
		    return true;
		}
		else
		{
		    m_itemIcon.LackAsset(true);
		    m_gainNumLabel.color = Color.red;
		    return false;
		}
	}
}
