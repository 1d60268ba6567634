/*
 * Panel for choosing one action sound by name. Opening it clears the name. ShowSoundList fills a
 * grid with one button per AudioClip under Sound/Action/; clicking a button plays that sound and
 * puts its name in m_selectLabel as a preview, and SelectSound copies the label into m_soundName,
 * clears the grid and hides the list. Closing the panel passes the name and the effect slider
 * value to SDToolControllerPanel.AddSoundDirection.
 */
using UnityEngine;

public class SDToolSoundPanel : FFMonoBehaviour
{
    private string m_soundName;

    public UILabel m_soundNameLabel;

    public UIPanel m_soundListPanel;
    public UIGrid m_soundListGrid;

    public UILabel m_selectLabel;
	
    public void ShowPanel(bool show)
    {
        gameObject.SetActive(show);

        if (show)
        {
            m_soundName = string.Empty;
            RefreshLabel();
        }
        else
        {
            // Closing always submits, so a sound that was never chosen is sent as an empty string.
            SDToolControllerPanel.Instance.AddSoundDirection(m_soundName, SDToolControllerPanel.Instance.m_effectSlider.value);
        }
    }

    public void ShowSoundList()
    {
        m_soundListPanel.gameObject.SetActive(true);
        SetEffectButton();
    }

    public void SelectSound()
    {
        // Commits whatever the label shows, which is the last button clicked.
        m_soundName = m_selectLabel.text;
        RefreshLabel();

        for(int i=0; i<m_soundListGrid.transform.childCount; ++i)
        {
            // Destroy is deferred to the end of the frame, so DetachChildren below empties the
            // grid at once.
            Destroy(m_soundListGrid.transform.GetChild(i).gameObject);
        }
        m_soundListGrid.transform.DetachChildren();

        m_soundListPanel.gameObject.SetActive(false);
    }

    private void SetEffectButton()
    {
        var soundList = Resources.LoadAll("Sound/Action/");

        foreach(AudioClip soundClip in soundList)
        {
            var obj = ResourceManager.Instance.ClonePrefab("CustomButton");
            obj.name = soundClip.name;

			for(int i=0; i<obj.transform.childCount; ++i)
			{
				var param = obj.transform.GetChild(i);

				if(param.GetComponent<UILabel>() != null)
				{
					UILabel label = param.GetComponent<UILabel>();
					label.text = soundClip.name;
					break;
				}
			}

			obj.transform.parent = m_soundListGrid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;

            var btnListener = UIEventListener.Get(obj);
            btnListener.onClick += SoundButtonClick;
        }

        m_soundListGrid.repositionNow = true;
    }

    private void SoundButtonClick(GameObject clickObject)
    {
        // The button's object name is the clip name, so it also serves as the sound key.
        SoundManager.Instance.PlayActionSound(clickObject.name);

        m_selectLabel.text = clickObject.name;
    }

    private void RefreshLabel()
    {
        m_soundNameLabel.text = string.Format("Sound Name : {0}", m_soundName);
    }
}
