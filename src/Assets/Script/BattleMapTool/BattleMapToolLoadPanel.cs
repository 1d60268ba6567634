/*
 * Lists every TextAsset under Resources/GameData/Map as a button named after the asset. Clicking a
 * button asks BattleMapTool to load the map with that name and closes the panel. Closing also
 * removes the generated buttons, so each open rebuilds the list.
 */
using UnityEngine;

public class BattleMapToolLoadPanel : GuiPanel
{
    public UIPanel m_dragPanel;

	public UIGrid m_buttonList;

	public BattleMapToolLoadPanel()
	{
	}

	public void OpenPanel()
	{
		ShowPanel();

		var textAssets = Resources.LoadAll("GameData/Map", typeof(TextAsset));
		
        foreach (var getAsset in textAssets)
        {
			TextAsset asset = (TextAsset)getAsset;
				

			GameObject buttonObject = ResourceManager.Instance.ClonePrefab("CustomButton");
			buttonObject.name = asset.name;
			CustomButton button = buttonObject.GetComponent<CustomButton>();
			button.m_text.SetText(asset.name);
           
			Util.AddGridChild(buttonObject,m_buttonList);

			UIEventListener listener = UIEventListener.Get(buttonObject);
			listener.onClick += UnitLoadButtonClick;
        }
        
		// Buttons are added as a batch, so the grid is asked to lay them out once at the end.
		m_buttonList.repositionNow = true;
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
		Util.RemoveGridChild(m_buttonList);
	}

	void UnitLoadButtonClick(GameObject clickObject)
	{
		BattleMapTool.Instance.LoadMap(clickObject.name);
		ClosePanel();
	}

	private void Exit()
    {
		ClosePanel();
    }

	
}
