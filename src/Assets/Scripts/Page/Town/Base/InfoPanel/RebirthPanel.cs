/*
 * Builds the rebirth cost screen for one unit: a gold price plus four material stacks chosen by
 * grade, each shown as a CombinationList row in the grid. The rebirth button is enabled only when
 * every material row reports success, gold covers the price, and the unit's grade is below its
 * potential grade. RebirthDo opens the confirm panel, whose OK calls back through the static
 * Instance into RebirthOK. RebirthOK spends the gold and materials, rebirths the unit and
 * refreshes the town info panel. ClosePanel empties the material list and the grid, so each
 * OpenPanel starts from nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RebirthPanel : GuiPanel
{
    private static RebirthPanel instance;

    private int m_gold = 0;
    private int m_rebirthUnitIndex = 0;

    public CustomLabel m_requireGoldLabel;
    public CustomLabel m_lackAssetsLabel;
    public UIGrid m_materialGrid;
    public CustomButton m_rebirthDoButton;

    private List<MaterialData> m_materialList = new List<MaterialData>();
    private DelegateRebirthExit m_rebirthExit;

    public RebirthConfirmPanel m_confirmPanel;

    public static RebirthPanel Instance { get { return instance; } }

    /// <summary>
    /// The first panel to wake becomes Instance; any later one leaves it unchanged.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        if (instance != null)
            return;

        instance = this;
    }

    public void OpenPanel(DelegateRebirthExit breakLimitationExit, int unitIndex, int grade)
    {
        ShowPanel();

        this.m_rebirthExit = breakLimitationExit;
        this.m_rebirthUnitIndex = unitIndex;

        bool possible = true;

        UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
        UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);

        int unitMaterialIndex = 0;
        // Units whose index name contains Player share the Player material; other units use their
        // own name. The suffix is maxGrade plus one, so maxGrade 3 gives Player_4.
        if (unitScript._unitIndexName.IndexOf("Player") != -1)
        {
            unitMaterialIndex = Util.ChangeFromItemNameToItemIndex(string.Format("Player_{0}", data.maxGrade + 1));
        }
        else
        {
            unitMaterialIndex = Util.ChangeFromItemNameToItemIndex(string.Format("{0}_{1}", unitScript._unitIndexName, data.maxGrade + 1));
        }
        // Grade 4 costs 3000000 gold; any other grade costs 1500000.
        if(grade == 4 )
        {
            m_gold = 3000000;
        }
        else
        {
        m_gold = 1500000;
        }

        // The first stack is 10 of the unit's own material. Grade 4 then adds 10 GoldRune, 10
        // RedRune and 5 HighRebirthStone; other grades add 10 RedRune, 10 GreenRune and 5
        // RebirthStone.
        MaterialData material = new MaterialData();
        material._itemIndex = unitMaterialIndex;
        material._num = 10;
        m_materialList.Add(material);

        if (grade == 4)
        {
            material = new MaterialData();
            material._itemIndex = Util.ChangeFromItemNameToItemIndex("GoldRune");
            material._num = 10;
            m_materialList.Add(material);
                 

            material = new MaterialData();
            material._itemIndex = Util.ChangeFromItemNameToItemIndex("RedRune");
            material._num = 10;
            m_materialList.Add(material);

            material = new MaterialData();
            material._itemIndex = Util.ChangeFromItemNameToItemIndex("HighRebirthStone");
            material._num = 5;
            m_materialList.Add(material);
        }
        else
        {
            material = new MaterialData();
            material._itemIndex = Util.ChangeFromItemNameToItemIndex("RedRune");
            material._num = 10;
            m_materialList.Add(material);


            material = new MaterialData();
            material._itemIndex = Util.ChangeFromItemNameToItemIndex("GreenRune");
            material._num = 10;
            m_materialList.Add(material);

            material = new MaterialData();
            material._itemIndex = Util.ChangeFromItemNameToItemIndex("RebirthStone");
            material._num = 5;
            m_materialList.Add(material);
        }

        // A false result from SetIcon for any stack clears possible; the row is added to the grid
        // either way.
        for (int i = 0; i < m_materialList.Count; ++i)
        {
            GameObject gameObj = ResourceManager.Instance.ClonePrefab("CombinationList");
            CombinationList materialList = gameObj.GetComponent<CombinationList>();
            InvenSaveData saveData = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(m_materialList[i]._itemIndex);

            if (!materialList.SetIcon(m_materialList[i]._itemIndex, m_materialList[i]._num, saveData))
            {
                possible = false;
            }

            Util.AddGridChild(gameObj, m_materialGrid);
        }
        this.m_materialGrid.repositionNow = true;

        m_requireGoldLabel.SetTextScriptArgument(new object[] { this.m_gold });

        if (UserInfo.Instance.invenData.gold < m_gold)
        {
            possible = false;
        }

        // A unit already at or above its potential grade cannot be reborn, whatever it holds.
        UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);

        if(unitSaveData.grade >= unitScript._potentialGrade)
        {
            possible = false;
        }

        // The lack label and the rebirth button are always shown in opposite states.
        if (!possible)
        {
            m_lackAssetsLabel.SetActive(true);
            m_rebirthDoButton.SetEnable(false);
        }
        else
        {
            m_rebirthDoButton.SetEnable(true);
            m_lackAssetsLabel.SetActive(false);
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        this.m_rebirthExit = null;
        this.m_rebirthUnitIndex = 0;

        // OpenPanel appends to this list, so without clearing it the next open would show and
        // spend the previous unit's materials as well.
        this.m_materialList.Clear();

        // Destroy only takes effect at the end of the frame, so the children are also detached
        // now, which leaves the grid empty for the next AddGridChild.
        for (int i = 0; i < this.m_materialGrid.transform.childCount; i++)
        {
            Destroy(this.m_materialGrid.transform.GetChild(i).gameObject);
        }

        this.m_materialGrid.transform.DetachChildren();
    }

    public void RebirthDo()
    {
        this.m_confirmPanel.OpenPanel(m_rebirthUnitIndex);
    }

    /// <summary>
    /// Spends the gold and every stack in m_materialList, so it must run before ClosePanel clears
    /// that list.
    /// </summary>
    public void RebirthOK()
    {
        UserInfo.Instance.invenData.gold -= this.m_gold;

        for (int i = 0; i < this.m_materialList.Count; ++i)
        {
            UserInfo.Instance.invenData.UseItem(this.m_materialList[i]._itemIndex, this.m_materialList[i]._num);
        }

        UserInfo.Instance.teamData.DoRebirth(this.m_rebirthUnitIndex);

        TownScene.Instance.m_infoPanel.SetCharacter(this.m_rebirthUnitIndex);
        TownScene.Instance.m_infoPanel.m_cardInfo.StartEvolutionEffect();
        RebirthExit();
    }

    /// <summary>
    /// Calls the callback passed to OpenPanel, which ClosePanel resets to null.
    /// </summary>
    public void RebirthExit()
    {
        this.m_rebirthExit();
    }
}
