/*
 * Scene controller for the skill direction tool: it builds a tile field, places one player unit
 * and one enemy unit, and lets the user pick tiles with the mouse. Awake sets the static Instance
 * and creates the managers, control panel and camera. Start lays out the tiles and spawns both
 * units, each on the tile held in m_clickObject at that moment. Update tracks the selected tile,
 * and clicking it a second time opens the unit list, whose choice comes back through ChangeUnit to
 * PlayerGen on that tile. Load and Save pass a file name between the load panel, the name label
 * and SDToolControllerPanel.
 */
using UnityEngine;

public class SDToolScene : FFMonoBehaviour
{
    /// <summary>
    /// Set in Awake; other panels reach the scene through Instance.
    /// </summary>
    private static SDToolScene instance = null;
    public static SDToolScene Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Holds the RaycastAll results from the latest left click.
    /// </summary>
    private RaycastHit[] m_rayHits;

    /// <summary>
    /// Currently selected tile; PlayerGen and EnemyGen spawn on it and do nothing while it is null.
    /// </summary>
    private Tile m_clickObject;
    public SDToolTilePopUpMenu m_tilePopupMenu;

    public SDToolUnitListPanel m_unitListPanel;
    public Unit m_attacker;
    public Unit m_defender;

    public int m_sizeX = 5;
    public int m_sizeY = 6;

    public SDToolLoadFilePanel m_loadFilePanel;
    public UILabel m_loadFileName;

    public override void Awake()
    {
        base.Awake();
        instance = this;

        // Prefabs are loaded before the ClonePrefab calls below that need them.
        ResourceManager.Instance.LoadAllPrefab();

        // 씬에 있던 매니저와 컨트롤 패널, 툴 카메라 (필드 위에서 내려다본다)
        gameObject.AddComponent<TileManager>();
        gameObject.AddComponent<SkillManager>();
        gameObject.AddComponent<SkillDirectionManager>();
        ResourceManager.Instance.ClonePrefab("SDToolControllerPanel");
        GameObject cameraObject = ResourceManager.Instance.ClonePrefab("SDToolCamera");
        // The camera sits 10 units up above (2.4, 3.0) on the ground plane and is turned 90
        // degrees about X.
        cameraObject.transform.position = new Vector3(2.4f, 10.0f, 3.0f);
        cameraObject.transform.rotation = Quaternion.Euler(90.0f, 0.0f, 0.0f);
    }

    public void Start()
    {
        // m_clickObject is set to a tile before each spawn call because both generators return
        // early while it is null; the player unit goes on tile (2, 2) and the enemy on (2, 4).
        SetTile(m_sizeX, m_sizeY);
        m_clickObject = TileManager.Instance.GetTile(2, 2);
        PlayerGen("Darin");
        m_clickObject = TileManager.Instance.GetTile(2, 4);
        EnemyGen();

        // Skills are bound once both units exist.
        SkillManager.Instance.SetSkill(m_attacker, m_defender);
    }

    void Update()
    {
        // Any collider hit through the UI camera means the pointer is over UI, so the frame is
        // ignored and tile picks never pass through widgets.
        if (UICamera.currentCamera == null)
        {
            return;
        }
        Ray ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit))
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
		{
			Ray rayQ = Camera.main.ScreenPointToRay(Input.mousePosition);
			m_rayHits = Physics.RaycastAll(rayQ);

            // A click that hits nothing clears the selection and hides the popup menu.
            if(m_rayHits.Length == 0)
            {
                ResetObject();
                return;
            }

	        // 가깝게 선택되어 잡히는 타일을 읽기 위해 거리 인덱스
            float nearlyDistance = 999999.0f;
            Tile pickTile = null;
	        // Keeps the nearest hit tagged Tile and skips hits on other tags; for example, tiles
	        // hit at distances 12.0 and 10.5 end with the 10.5 one picked.
	        for(int i=0; i<m_rayHits.Length; ++i)
	        {
                if (m_rayHits[i].collider.gameObject.tag != "Tile") continue;

		        Tile tile = m_rayHits[i].collider.GetComponent<Tile>();
		        if(pickTile == null)
		        {
			        pickTile = tile;
			        nearlyDistance = m_rayHits[i].distance;
                    continue;
		        }

		        if(nearlyDistance > m_rayHits[i].distance)
		        {
			        pickTile = tile;
			        nearlyDistance = m_rayHits[i].distance;
		        }
			}

	        // Clicks whose hits contained no tile also clear the selection.
	        if(pickTile == null)
	        {
                ResetObject();
		        return;
	        }

            // A second click on the selected tile opens the unit list instead of reselecting it.
            if (m_clickObject == pickTile)
            {
                m_unitListPanel.OpenPanel();
                return;
            }

            // Only one tile is highlighted at a time: the old one is switched off before the new
            // one is switched on.
            if (m_clickObject != null)
            {
                m_clickObject.VisualEnableMove(false);
            }
            m_clickObject = pickTile;
            m_clickObject.VisualEnableMove(true);
        }
    }

    public void ResetObject()
    {
        if (m_clickObject != null)
        {
            m_clickObject.VisualEnableMove(false);
        }
        m_clickObject = null;
        m_tilePopupMenu.Show(false);
    }

    /// <summary>
    /// Builds a verticalNum by horizontalNum field through TileManager, then sets the tile property
    /// to MapTerrain.Brick01; Start passes 5 and 6.
    /// </summary>
    public void SetTile(int verticalNum, int horizontalNum)
    {
        TileManager.Instance.SetTile(verticalNum, horizontalNum);
        TileManager.Instance.SetTileProperty(MapTerrain.Brick01);
    }

    /// <summary>
    /// Resets TileManager and drops the selected tile reference.
    /// </summary>
    [ContextMenu("Reset")]
    public void Reset()
    {
        TileManager.Instance.Reset();

        m_clickObject = null;
    }

    public void Load()
    {
        m_loadFilePanel.ShowPanel(true);
    }

    /// <summary>
    /// The name shown in m_loadFileName is what Save later reads back as the target file.
    /// </summary>
    public void LoadDirection(string fileName)
    {
        m_loadFileName.text = fileName;
        SDToolControllerPanel.Instance.ParserDirection(fileName);
    }

    public void Save()
    {
        // Save needs a name set by LoadDirection; while the label is empty it only logs and
        // returns.
        if(m_loadFileName.text == string.Empty)
        {
            Debug.Log("로드된 파일이 없습니다. 먼저 로드 하세요.");
            return;
        }

        SDToolControllerPanel.Instance.SaveDirection(m_loadFileName.text);
    }

    public void ChangeUnit(string unitName)
    {
        // The controller panel is reset before the unit is replaced.
        SDToolControllerPanel.Instance.Reset();
        PlayerGen(unitName);
    }

    public void PlayerGen(string unitName)
    {
        if (m_clickObject == null)
        {
            return;
        }

		if(m_attacker != null)
		{
            // 현재 유닛이 사용하던 타일들을 해제
            m_attacker.GetCurrTile().UseTile(null, false);
		}

        // A unit object is cloned only on the first call; later calls reuse it and re-run Init
        // with the new unit index on the selected tile, as TeamIndex.PLAYER.
        if (m_attacker == null)
        {
            var enemyAgent = ResourceManager.Instance.ClonePrefab("Unit");
            enemyAgent.transform.position = m_clickObject.pos;
            m_attacker = enemyAgent.GetComponent<Unit>();
        }
        m_attacker.Init(Util.ChangeFromUnitNameToUnitIndex(unitName), m_clickObject, 1, 1, TeamIndex.PLAYER);
        m_attacker.SetTrail(true);
        m_attacker.SetTrail(false);
        // _moveTile is set to the same tile passed to Init.
        m_attacker._moveTile = m_clickObject;

        m_tilePopupMenu.Show(false);

        // Skills are rebound after every unit change; on the first call from Start the enemy is
        // still null.
        SkillManager.Instance.SetSkill(m_attacker, m_defender);

        // Unity's bool conversion is false for a missing or destroyed unit, so rotation is skipped
        // until the enemy exists.
        if (m_defender)
        {
            m_attacker.SetRotate(m_defender.modelPos);
        }
    }

    /// <summary>
    /// Also runnable from the inspector context menu; like PlayerGen it needs a selected tile.
    /// </summary>
    [ContextMenu("EnemyGen")]
    public void EnemyGen()
    {
        if (m_clickObject == null)
        {
            return;
        }

        if (m_defender != null)
        {
            // 현재 유닛이 사용하던 타일들을 해제
            m_defender.GetCurrTile().UseTile(null, false);
        }

        // The enemy is created and initialized only once, as OrcWarrior on TeamIndex.ENEMY; when
        // it already exists, only its tile use is released above.
        if (m_defender == null )
        {
            var enemyAgent = ResourceManager.Instance.ClonePrefab("Unit");
            enemyAgent.transform.position = m_clickObject.pos;
            m_defender = enemyAgent.GetComponent<Unit>();
            m_defender.Init(Util.ChangeFromUnitNameToUnitIndex("OrcWarrior"), m_clickObject, 1, 1, TeamIndex.ENEMY);
            m_defender.SetTrail(true);
            m_defender.SetTrail(false);
            m_defender._moveTile = m_clickObject;
        }

        m_tilePopupMenu.Show(false);

        SkillManager.Instance.SetSkill(m_attacker, m_defender);

        // Turns the player unit to face the enemy's model position.
        if (m_attacker)
        {
            m_attacker.SetRotate(m_defender.modelPos);
        }
    }
}
