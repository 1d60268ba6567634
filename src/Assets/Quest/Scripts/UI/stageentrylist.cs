/*
 * One slot of the stage entry list, wrapping a UnitIcon. SetTeammateInfo binds a unit and a click
 * delegate, and a click on a filled icon tells StageInfoPanel which unit was chosen.
 */
using UnityEngine;

public class StageEntryList : FFMonoBehaviour
{
    public UnitIcon m_unitIcon;
    public bool _active { get; set; }

    private DelegateClickUnitIcon m_clickUnitIcon;
    public GameObject m_enableSprite;

    public int _unitIndex { get; set; }

    public void SetTeammateInfo(int unitIndex)
    {
        _unitIndex = unitIndex;

        // The delegate is created once and reused on every rebind.
        if (m_clickUnitIcon == null)
        {
            m_clickUnitIcon = new DelegateClickUnitIcon(ClickUnitIcon);
        }

        m_unitIcon.SetTeammateInfo(m_clickUnitIcon, unitIndex);
    }

    public void Reset()
    {
        m_unitIcon.Reset();
        _unitIndex = 0;
        m_enableSprite.SetActive(false);
    }

    public void SetActive(bool active)
    {
        _active = active;
        this.gameObject.SetActive(active);
    }

    public void SetEnable(bool enable)
    {
        // The sprite is shown when the slot is disabled.
        m_enableSprite.SetActive(!enable);
    }

    public void ClickUnitIcon(UnitIcon unitIcon)
    {
        // Unit index 0 marks an empty icon, so clicks on it are ignored.
        if (unitIcon.unitIndex == 0)
            return;

        StageInfoPanel.Instance.StageEntryListSelect(unitIcon.unitIndex);
    }
}
