/*
 * Effect picker dialog. The user opens a list of effect prefabs and clicks one to store its name,
 * then presses a side button that sets the attach index. That asks SDToolControllerPanel to add an
 * effect direction at the timeline slider's current value. m_effectName and m_attachIndex hold the
 * selection and are cleared each time the panel is shown.
 */
using UnityEngine;

public class SDToolEffectPanel : FFMonoBehaviour {
	private EffectAttachIndex m_attachIndex;
	private string m_effectName;
	public UILabel m_selectLabel;
	public UIPanel m_effectListPanel;
	public UIGrid m_effectListGrid;

	public SDToolEffectPanel(){
	}

	public void ShowPanel(bool show) {
		gameObject.SetActive(show);
		if(show) {
			m_effectName = string.Empty; m_attachIndex = EffectAttachIndex.None;
			RefreshLabel();
		}
	}

	public void EffectSelect() {
		m_effectListPanel.gameObject.SetActive( true );
		SetEffectButton();
	}

	public void SelectAttacker() {
		m_attachIndex = EffectAttachIndex.Attacker;
		SetEffect();
	}
	public void SelectDefender() {
		m_attachIndex = EffectAttachIndex.Defender;
		SetEffect();
	}

	public void SelectWeapon() {
		m_attachIndex = EffectAttachIndex.Weapon;
		SetEffect();
	}

	public void SelectAttackerAttach() {
		m_attachIndex = EffectAttachIndex.AttackerAttach;
		SetEffect();
	}
	public void SelectDefenderAttach() {
		m_attachIndex = EffectAttachIndex.DefenderAttach;
		SetEffect();
	}
	
	public void SelectWeaponAttach() {
		m_attachIndex = EffectAttachIndex.WeaponAttach;
		SetEffect();
	}

	
	/// <summary>
	/// Adds the effect only when both a name and an attach index with a non-zero underlying value
	/// are chosen, at zero offset. Either way the panel closes.
	/// </summary>
	public void SetEffect() {
		if(m_attachIndex != 0 && m_effectName != string.Empty)
			SDToolControllerPanel.Instance.AddEffectDirection(m_attachIndex , m_effectName, Vector3.zero , SDToolControllerPanel.Instance.m_effectSlider.value); 
		CencelButton();
	}
	public void CencelButton() {
		ShowPanel(false);
	}

	#region EffectSelectButton
	/// <summary>
	/// Builds one button per asset in the Fx and BuffFx folders, named after its prefab so
	/// EffectButtonClick can read the choice. The foreach casts each loaded Object to GameObject,
	/// so any other asset type in these folders throws.
	/// </summary>
	void SetEffectButton() {
		Object[] objects1 = Resources.LoadAll("Prefabs/BattlePrefab/Fx/");
		foreach(GameObject ge in objects1) {
			GameObject buttonObject = ResourceManager.Instance.ClonePrefab("ToolButton");
			buttonObject.name = ge.name;

			for(int i =0;i<buttonObject.transform.childCount;++i) {
				Transform child = buttonObject.transform.GetChild(i);
				if(child.GetComponent<UILabel>() != null) {
					UILabel label = child.GetComponent<UILabel>();
					label.text = ge.name;
					break;
				}
			}

			Util.AddGridChild(buttonObject, m_effectListGrid);
			UIEventListener eventLisnter = UIEventListener.Get(buttonObject);
			eventLisnter.onClick += EffectButtonClick;
		}


		
		Object[] objects2 = Resources.LoadAll("Prefabs/BattlePrefab/BuffFx/");
		foreach(GameObject ge in objects2) {
			GameObject buttonObject = ResourceManager.Instance.ClonePrefab("ToolButton");
			buttonObject.name = ge.name;
			
			for(int i =0;i<buttonObject.transform.childCount;++i) {
				Transform child = buttonObject.transform.GetChild(i);
				if(child.GetComponent<UILabel>() != null) {
					UILabel label = child.GetComponent<UILabel>();
					label.text = ge.name;
					break;
				}
			}
			
			Util.AddGridChild(buttonObject, m_effectListGrid);
			UIEventListener eventLisnter = UIEventListener.Get(buttonObject);
			eventLisnter.onClick += EffectButtonClick;
		}
		
		m_effectListGrid.repositionNow = true;
	}
	
	void EffectButtonClick(GameObject clickObject) {
		m_effectName = clickObject.name;
		RefreshLabel();

		
		//Destroy Button
		for(int i =0;i<m_effectListGrid.transform.childCount;++i) {
			// Destroy is deferred, so DetachChildren empties the grid immediately and the next
			// EffectSelect starts from a clean list.
			Destroy(m_effectListGrid.transform.GetChild(i).gameObject);
		}
		m_effectListGrid.transform.DetachChildren();
		m_effectListPanel.gameObject.SetActive( false );
	}
	
	void RefreshLabel() {
		m_selectLabel.text = string.Format("SelectEffect : {0}", m_effectName);
	}
	#endregion
}
