/*
 * Panel that lists the skill direction files under GameData/Skill/SkillDirection/ as buttons
 * sorted by skill name, and loads the one clicked. Showing it rebuilds the list and hiding it
 * removes the grid's children. A click calls SDToolScene.LoadDirection with the button's name and
 * then hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SDToolLoadFilePanel : FFMonoBehaviour
{
    public UIGrid m_grid;

    private SortedDictionary<string, SkillScript> m_sortedSkillList = new SortedDictionary<string, SkillScript>();

    public void ShowPanel(bool show)
    {
        gameObject.SetActive(show);
        if (show)
        {
            m_sortedSkillList.Clear();
            var soundList = Resources.LoadAll("GameData/Skill/SkillDirection/");
            foreach (TextAsset soundClip in soundList)
            {
                // Asset names are mapped to a skill index; assets with no skill script are logged
                // and skipped.
                var skillScript = ScriptManager.Instance.GetSkillScript(Util.ChangeFromSkillNameToSkillIndex(soundClip.name));
                if (skillScript == null)
                {
                    Debug.Log(string.Format("No File! {0}", soundClip.name));
                    continue;
                }
                // Keyed by _skillName in a SortedDictionary, so buttons come out in name order;
                // two assets with the same skill name make Add throw.
                m_sortedSkillList.Add(skillScript._skillName, skillScript);
            }
            foreach (var soundClip in m_sortedSkillList)
            {
                var obj = ResourceManager.Instance.ClonePrefab("CustomButton");
                var customButton = obj.GetComponent<CustomButton>();

                // The object name is the skill's index name, which EffectButtonClick passes on for
                // loading.
                obj.name = soundClip.Value._skillIndexName;
                customButton.m_text.SetText(soundClip.Value._skillName);

                Util.AddGridChild(obj, m_grid);
                var btnListener = UIEventListener.Get(obj);
                btnListener.onClick += EffectButtonClick;
            }
            m_grid.repositionNow = true;
        }
        else
        {
            Util.RemoveGridChild(m_grid);
        }
    }

    private void EffectButtonClick(GameObject clickObject)
    {
        SDToolScene.Instance.LoadDirection(clickObject.name);
        ShowPanel(false);
    }
}
