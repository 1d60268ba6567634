/*
 * Runs the pre-battle step where each entry unit is placed on a player spawn tile. OpenPanel
 * builds one icon per entry in m_entryGrid and sizes m_unitIconList to match; each slot stays null
 * until its unit is placed. Clicks in Update place the unit for the icon at m_currArrayIndex, and
 * SelectUnit takes a placed unit back. After each change, CheckCompleteDisposition moves
 * m_currArrayIndex to the first empty slot. CompleteDisposition reports the team size and closes,
 * which clears the grid and the tiles' placement flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class DispositionPanel : GuiPanel {
    public int[] m_completeDispositionList;

    UnitIconList[] m_unitIconList;

    public UIGrid m_entryGrid;

    DelegateUnitSelect m_selectUnit;

    /// <summary>
    /// Array index of the icon whose unit the next tile click places. It equals the slot count once
    /// every slot is filled.
    /// </summary>
    int m_currArrayIndex;
    public CustomButton m_autoDispositionButton;
    public CustomButton m_completeDispositionButton;

    public CustomLabel m_dispositionInfoLabel;

    public void OpenPanel()
    {
        ShowPanel ();

        if (m_selectUnit == null) {
            m_selectUnit = new DelegateUnitSelect (SelectUnit);
        }

        GameObject tempObject = ResourceManager.Instance.ClonePrefab ("DispositionList");
        UnitIconList unitIconList = tempObject.GetComponent<UnitIconList> ();
        // The player's own unit always comes first. Its array index is the grid's current child
        // count, which is 0 after an earlier ClosePanel emptied the grid.
        unitIconList.SetUnitIcon (m_selectUnit, UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex, m_entryGrid.transform.childCount);
        
        unitIconList.SetDisposition ();
        m_currArrayIndex = 0;            
        Util.AddGridChild (tempObject, m_entryGrid);
        
        int maxEntry = UserInfo.Instance.stageData.stageScript._maxEntry;
        // Difficulty raises the stage's entry cap, which is held at 8: a cap of 5 at difficulty 2
        // gives 7, while 6 at difficulty 4 gives 8.
        maxEntry += (int)ChanceManager.Instance.m_difficult;
        if (maxEntry > 8) {
            maxEntry = 8;
        }
        
        // 최초 깼으면 무조건 max...
        int[] array = UserInfo.Instance.stageData.LoadEntryList ();
        for (int i = 0; i < array.Length; ++i) {
            if (array[i] == 0) {
                continue;		
            }

            // Until this stage's clear reward at this difficulty is received, saved entries at
            // position maxEntry or later are left out. i counts zero entries too, so an empty
            // entry still uses up a position.
            if (UserInfo.Instance.stageData.IsRecieveClearReward (
                UserInfo.Instance.stageData.stageScript._stageIndex, 
                ChanceManager.Instance.m_difficult) == false &&
                i >= maxEntry) {
                continue;
            }

            tempObject = ResourceManager.Instance.ClonePrefab ("DispositionList");
            unitIconList = tempObject.GetComponent<UnitIconList> ();
            unitIconList.SetUnitIcon (m_selectUnit, array [i], m_entryGrid.transform.childCount);
            Util.AddGridChild (tempObject, m_entryGrid);
        }
        
        m_entryGrid.repositionNow = true;
        
        Dictionary<int, Tile> playerGenList = TileManager.Instance.GetPlayerGenList ();
        foreach (Tile tile in playerGenList.Values) {
            tile.SetDispositionTile (true);
        }

        // Sized after every icon is added, giving one null slot per icon, the player's own unit
        // included.
        m_unitIconList = new UnitIconList[m_entryGrid.transform.childCount];
        
        m_completeDispositionButton.SetEnable (false);

        // Auto battle, or any AutoTestManager instance, places every unit at random and closes at
        // once. Otherwise the first unplaced icon is highlighted for the player.
        if (UserInfo.Instance.stageData.autoBattleSystem ||
            (AutoTestManager.Instance) ) {
                AutoDisposition ();
                CompleteDisposition ();
        }
        else {
            CheckCompleteDisposition ();
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel ();
        
        Util.RemoveGridChild (m_entryGrid);
        m_unitIconList = null;
        
        Dictionary<int, Tile> playerGenList = TileManager.Instance.GetPlayerGenList ();
        foreach (Tile tile in playerGenList.Values) {
            tile.SetDispositionTile (false);
        }
    }

    public void Update ()
    {
        if (Input.GetMouseButtonDown (0)) {
            Ray uiRay = UICamera.currentCamera.ScreenPointToRay (Input.mousePosition);
            
            RaycastHit uiRaycastHit = new RaycastHit ();
            // Any collider hit along the UI camera's ray stops the click, so a press on the
            // interface does not also place a unit.
            if (Physics.Raycast (uiRay, out uiRaycastHit))
                return;
            
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            RaycastHit raycastHit = new RaycastHit ();
            if (!Physics.Raycast (ray, out raycastHit)) {
                return;
            }
            
            Tile tile = raycastHit.collider.GetComponent<Tile> ();
            if (tile == null) {
                return;
            }
            
            if (!tile.enableDisposition)
                return;

            if (tile.GetUseUnit () != null) {
                return;
            }

            // Null once every slot is filled, since m_currArrayIndex then equals the child count.
            UnitIconList unitIcon = GetUnitIcon(m_currArrayIndex);
            if (unitIcon == null) {
                return;
            }

            SoundManager.Instance.PlayActionSound ("Button_Click");

            UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex (unitIcon.unitIndex);
            Unit unit = ObjectManager.Instance.AddUnit (unitSaveData.unitIndex, tile, 
                                                        unitSaveData.grade, unitSaveData.level, TeamIndex.PLAYER, AiType.None);            
            unitIcon.SetComplete (unit);            
            m_unitIconList [unitIcon.arrayIndex] = unitIcon;
            
            CheckCompleteDisposition ();
        }
    }

    public void AutoDisposition()
    {
        // Fills only empty slots, each on a tile from GetRandomPlayerGen, and keeps units already
        // placed.
        for (int i=0; i<m_unitIconList.Length; ++i) {
            if (m_unitIconList[i] != null) {
                continue;
            }

            UnitIconList unitIcon = GetUnitIcon(i);
            Tile emptyTile = TileManager.Instance.GetRandomPlayerGen ();

            UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex (unitIcon.unitIndex);
            Unit unit = ObjectManager.Instance.AddUnit (unitSaveData.unitIndex, emptyTile, 
                                                        unitSaveData.grade, unitSaveData.level, TeamIndex.PLAYER, AiType.None);
            unitIcon.SetComplete (unit);
            m_unitIconList [unitIcon.arrayIndex] = unitIcon;
        }

        CheckCompleteDisposition ();
    }

    public void CompleteDisposition()
    {
        ObjectManager.Instance.AddNumPlayerTeam (m_unitIconList.Length);            
        ClosePanel ();
    }
    
    void CheckCompleteDisposition()
    {
        bool result = true;
        // Uses the field itself as the loop counter, so it ends at the first empty slot, or at the
        // array length when none is empty. With slots 0 and 1 filled and slot 2 empty, it stops at
        // 2 and icon 2 is highlighted.
        for (m_currArrayIndex = 0; m_currArrayIndex<m_unitIconList.Length; ++m_currArrayIndex) {
            if (m_unitIconList [m_currArrayIndex] == null) {
                result = false;
                break;
            }
        }

        if (result) {
            m_completeDispositionButton.SetEnable (true);            
            m_dispositionInfoLabel.SetActive (false);
        } else {
            UnitIconList unitIcon = GetUnitIcon(m_currArrayIndex);
            unitIcon.SetDisposition ();
            m_completeDispositionButton.SetEnable (false);

            m_dispositionInfoLabel.SetActive (true);
            m_dispositionInfoLabel.SetTextScriptArgument(unitIcon.unitName);
        }
    }
    
    /// <summary>
    /// Takes back a placed unit. The pending icon loses its highlight, the chosen icon's unit is
    /// removed from the turn list and the scene, and its slot becomes null. The recheck then points
    /// at the first empty slot, so freeing slot 1 while slot 3 was pending makes slot 1 the next to
    /// place.
    /// </summary>
    public void SelectUnit(int unitIndex)
    {
        UnitIconList exUnitIcon = GetUnitIcon(m_currArrayIndex);
        if (exUnitIcon) {
            exUnitIcon.Reset ();
        }
        
        UnitIconList unitIcon = GetUnitIconByUnitIndex(unitIndex);
        BattleScene.Instance.m_turnListManager.RemoveUnit (unitIcon.genUnit);
        ObjectManager.Instance.RemoveObject (unitIcon.genUnit);
        unitIcon.Reset ();

        m_unitIconList [unitIcon.arrayIndex] = null;
        
        CheckCompleteDisposition ();
    }

    public UnitIconList GetUnitIcon(int arrayIndex)
    {
        if (m_entryGrid.transform.childCount <= arrayIndex) {
            return null;
        }

        return m_entryGrid.transform.GetChild(arrayIndex).GetComponent<UnitIconList> ();
    }

    public UnitIconList GetUnitIconByUnitIndex(int unitIndex)
    {
        for (int i=0; i<m_entryGrid.transform.childCount; ++i) {            
            UnitIconList unitIcon = m_entryGrid.transform.GetChild(i).GetComponent<UnitIconList> ();
            if (unitIcon.unitIndex != unitIndex) {
                continue;
            }

            return unitIcon;
        }
        
        return null;
    }
}
