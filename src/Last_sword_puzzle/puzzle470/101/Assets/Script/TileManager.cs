/*
 * Builds the battle map from an XML resource and answers tile, spawn and waypoint queries against
 * it. SetMap reads the background, the GRID block and the prop objects. SIZE creates the tile
 * array of trigger-collider objects, and each TILE entry sets a tile's terrain, level, spawn slots
 * and waypoint. A SIZE entry must come before the TILE entries, because SetTileProperty indexes
 * the array SIZE creates. Spawn lookups fall back to a search for the nearest free, walkable tile.
 * ResetTileProperty clears the shared PathFinding state and re-marks every unit's tile for the
 * unit whose turn it is.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

public class TileManager : FFMonoBehaviour
{
    static TileManager instance;
    PathFinding m_pathFinding;

    /// <summary>
    /// World-space spacing between tile centres and the width and depth of each tile collider.
    /// </summary>
    public float m_tileSize = 1.2f;
    /// <summary>
    /// Bounds for GetTile, set by SetTile. Left and right limit the horizontal index and top and
    /// bottom the vertical index, with the upper value excluded.
    /// </summary>
    public int m_left;
    public int m_right;
    public int m_top;
    public int m_bottom;

    // 필드 타일의 사각형 타일 정보.
    Tile[,] m_tileArray = null;
    /// <summary>
    /// Scene object that holds every tile created by SetTile.
    /// </summary>
    GameObject m_parentObject;

    /// <summary>
    /// Spawn tiles keyed by the gen index given in the map file. Lookups by index assume the keys
    /// run 0 to Count-1 with no gaps.
    /// </summary>
    Dictionary<int, Tile> m_playerGenList = new Dictionary<int, Tile>();
    Dictionary<int, Tile> m_npcGenList = new Dictionary<int, Tile>();
    Dictionary<int, Tile> m_enemyGenList = new Dictionary<int, Tile>();
    /// <summary>
    /// Waypoints keyed by their index. FindNextWayPoint walks them as 0, 1, 2 and so on, wrapping
    /// back to 0.
    /// </summary>
    Dictionary<int, WayPointInfo> m_wayPointList = new Dictionary<int, WayPointInfo>();
    List<GameObject> m_objectList = new List<GameObject>();

    public static TileManager Instance
    {
        get
        {
            return instance;
        }
    }

    public override void Awake()
    {
        base.Awake();
        instance = this;
        m_pathFinding = new PathFinding();
        m_pathFinding.Init();
        m_parentObject = new GameObject("TileArray");
    }

    public void Update()
    {
    }

    /// <summary>
    /// Destroys every tile GameObject and nulls its slot but keeps the array and the bounds, so
    /// GetTile returns null inside the old bounds afterwards.
    /// </summary>
    public void Reset()
    {
        for (int v = 0; v < m_tileArray.GetLength(0); v++)
        {
            for (int h = 0; h < m_tileArray.GetLength(1); h++)
            {
                UnityEngine.Object.Destroy(m_tileArray[v, h].gameObject);
                m_tileArray[v, h] = null;
            }
        }
    }

    public void SetMap(string mapName)
    {
        if (m_tileArray != null)
        {
            m_tileArray = null;
        }
        // Spawn and waypoint data are cleared before loading, so even a missing map file leaves
        // them empty.
        m_playerGenList.Clear();
        m_npcGenList.Clear();
        m_enemyGenList.Clear();
        m_wayPointList.Clear();

        string path = "GameData/Map/" + mapName;
        TextAsset tAsset = Resources.Load(path) as TextAsset;
        if (tAsset == null)
        {
            UnityEngine.Debug.Log(string.Format("{0}.xml file is null!!", path));
            return;
        }
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(tAsset.text);
        // Only children of the PROPERTY root are read; a file without it loads nothing further.
        XmlNode node = xmlDoc.SelectSingleNode("PROPERTY");
        if (node == null)
        {
            return;
        }
        foreach (XmlNode app in node.ChildNodes)
        {
            switch (app.Name)
            {
                case "BACKGROUND":
                    string backgroundFileName = string.Empty;
                    Vector3 vPos = Vector3.zero;
                    // The background sits just below y 0 and its y scale is 0, which flattens it
                    // into a ground plane. Attributes missing from the node leave position 0 and
                    // scale 1.
                    vPos.y = -0.01f;
                    Vector3 vScale = Vector3.one;
                    vScale.y = 0.0f;
                    foreach (XmlAttribute el in app.Attributes)
                    {
                        if (el.Name == "Name")
                        {
                            backgroundFileName = el.Value;
                        }
                        else if (el.Name == "PosX")
                        {
                            // InvariantCulture makes "1.5" parse the same on every device locale.
                            vPos.x = float.Parse(el.Value, CultureInfo.InvariantCulture);
                        }
                        else if (el.Name == "PosZ")
                        {
                            vPos.z = float.Parse(el.Value, CultureInfo.InvariantCulture);
                        }
                        else if (el.Name == "SizeX")
                        {
                            vScale.x = float.Parse(el.Value, CultureInfo.InvariantCulture);
                        }
                        else if (el.Name == "SizeZ")
                        {
                            vScale.z = float.Parse(el.Value, CultureInfo.InvariantCulture);
                        }
                    }
                    BattleScene.Instance.m_map.gameObject.transform.position = vPos;
                    BattleScene.Instance.m_map.gameObject.transform.localScale = vScale;
                    string foldor = "Textures/Map/" + backgroundFileName;
                    BattleScene.Instance.m_map.gameObject.GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load(foldor, typeof(Texture));
                    break;


                case "GRID":
                    foreach (XmlNode gridNode in app.ChildNodes)
                    {
                        switch (gridNode.Name)
                        {
                            case "SIZE":
                                int xIndex = 0;
                                int yIndex = 0;
                                foreach (XmlAttribute at in gridNode.Attributes)
                                {
                                    if (at.Name == "x")
                                    {
                                        // The x attribute gives the number of rows (first array
                                        // index) and y the number of columns, matching SetTile's
                                        // vertical-then-horizontal order.
                                        xIndex = int.Parse(at.Value);
                                    }
                                    else if (at.Name == "y")
                                    {
                                        yIndex = int.Parse(at.Value);
                                    }
                                }
                                SetTile(xIndex, yIndex);
                                break;


                            case "TILE":
                                int tileX = 0;
                                int tileY = 0;
                                MapTerrain terrain = MapTerrain.Brick01;
                                int level = 0;
                                // -1 means "not set"; SetTileProperty registers a spawn or
                                // waypoint only for values other than -1.
                                int playerGen = -1;
                                int npcGen = -1;
                                int enemyGen = -1;
                                int wayPointIndex = -1;
                                foreach (XmlAttribute at in gridNode.Attributes)
                                {
                                    if (at.Name == "x")
                                    {
                                        tileX = int.Parse(at.Value);
                                    }
                                    else if (at.Name == "y")
                                    {
                                        tileY = int.Parse(at.Value);
                                    }
                                    else if (at.Name == "index")
                                    {
                                        // Enum.Parse accepts the MapTerrain member name, or its
                                        // numeric value as text; any other string throws.
                                        terrain = (MapTerrain)System.Enum.Parse(typeof(MapTerrain), at.Value);
                                    }
                                    else if (at.Name == "level")
                                    {
                                        level = int.Parse(at.Value);
                                    }
                                    else if (at.Name == "playergen")
                                    {
                                        playerGen = int.Parse(at.Value);
                                    }
                                    else if (at.Name == "npcgen")
                                    {
                                        npcGen = int.Parse(at.Value);
                                    }
                                    else if (at.Name == "enemygen")
                                    {
                                        enemyGen = int.Parse(at.Value);
                                    }
                                    else if (at.Name == "waypoint")
                                    {
                                        wayPointIndex = int.Parse(at.Value);
                                    }
                                }
                                SetTileProperty(tileX, tileY, terrain, level, playerGen, npcGen, enemyGen, wayPointIndex);
                                break;
                        }
                    }
                    break;


                case "OBJECT":
                    foreach (XmlNode gridNode in app.ChildNodes)
                    {
                        switch (gridNode.Name)
                        {
                            case "OBJ":
                                Vector3 vPosition;
                                vPosition = new Vector3();
                                int angle = 0;
                                string objectFileName = string.Empty;
                                foreach (XmlAttribute at in gridNode.Attributes)
                                {
                                    if (at.Name == "x")
                                    {
                                        vPosition.x = float.Parse(at.Value, CultureInfo.InvariantCulture);
                                    }
                                    else if (at.Name == "y")
                                    {
                                        vPosition.y = float.Parse(at.Value, CultureInfo.InvariantCulture);
                                    }
                                    else if (at.Name == "z")
                                    {
                                        vPosition.z = float.Parse(at.Value, CultureInfo.InvariantCulture);
                                    }
                                    else if (at.Name == "name")
                                    {
                                        objectFileName = at.Value;
                                    }
                                    else if (at.Name == "angle")
                                    {
                                        // The angle is parsed as an integer in degrees and applied
                                        // as a rotation around the z axis in AddObject.
                                        angle = int.Parse(at.Value);
                                    }
                                }
                                AddObject(objectFileName, vPosition, angle);
                                break;
                        } //switch(gridNode.Name) {
                    } //foreach (XmlNode gridNode in app.ChildNodes) {
                    break;
            } //switch(app.Name) {
        } //foreach (XmlNode app in node.ChildNodes) {
    }

    /// <summary>
    /// Rows are checked against top and bottom and columns against left and right. For example, on
    /// an 8-row grid GetTile(8, 0) returns null, because bottom is 8 and is excluded.
    /// </summary>
    public Tile GetTile(int vertical, int horizontal)
    {
        if (horizontal < m_left || m_right <= horizontal)
        {
            return null;
        }
        if (vertical < m_top || m_bottom <= vertical)
        {
            return null;
        }
        return m_tileArray[vertical, horizontal];
    }

    public Tile[,] GetTiles()
    {
        return m_tileArray;
    }

    /// <summary>
    /// Props are clones of a prefab named in the map file; they are kept in m_objectList and have
    /// no tile.
    /// </summary>
    public void AddObject(string fileName, Vector3 pos, int angle)
    {
        GameObject obj = ResourceManager.Instance.ClonePrefab(fileName);
        obj.transform.position = pos;
        obj.transform.Rotate(new Vector3(0.0f, 0.0f, angle));
        m_objectList.Add(obj);
    }

    /// <summary>
    /// Sets every tile to one terrain and raises each tile's level by one.
    /// </summary>
    public void SetTileProperty(MapTerrain terrainType)
    {
        for (int vIndex = 0; vIndex < m_tileArray.GetLength(0); vIndex++)
        {
            for (int hIndex = 0; hIndex < m_tileArray.GetLength(1); hIndex++)
            {
                m_tileArray[vIndex, hIndex].terrain = terrainType;
                m_tileArray[vIndex, hIndex].AddLevel();
            }
        }
    }

    public void SetTileProperty(int x, int y, MapTerrain terrainType, int level, int playerGen, int npcGen, int enemyGen, int wayPointIndex)
    {
        // x is the row (first index) and y the column, the same order SIZE uses.
        Tile tile = m_tileArray[x, y];

        tile.terrain = terrainType;
        // Calls AddLevel once per level; for example, level 3 makes three calls, and a level of 0
        // or below makes none.
        for (; level >= 1; level--)
        {
            tile.AddLevel();
        }

        if (playerGen != -1)
        {
            // Dictionary.Add throws on a repeated key, so each gen index and waypoint index may
            // appear on only one tile per map.
            m_playerGenList.Add(playerGen, tile);
        }
        if (npcGen != -1)
        {
            m_npcGenList.Add(npcGen, tile);
        }
        if (enemyGen != -1)
        {
            m_enemyGenList.Add(enemyGen, tile);
        }
        if (wayPointIndex != -1)
        {
            WayPointInfo info = new WayPointInfo();
            info._Tile = tile;
            info._wayPointIndex = wayPointIndex;
            m_wayPointList.Add(wayPointIndex, info);
        }
    }

    /// <summary>
    /// Creates one tile per cell and resets the bounds to the new size. The old array is only
    /// dropped, and its tile objects are not destroyed here.
    /// </summary>
    public void SetTile(int numVerticalTile, int numHorizontalTile)
    {
        if (m_tileArray != null)
        {
            m_tileArray = null;
        }
        m_tileArray = new Tile[numVerticalTile, numHorizontalTile];
        for (int vIndex = 0; vIndex < numVerticalTile; vIndex++)
        {
            for (int hIndex = 0; hIndex < numHorizontalTile; hIndex++)
            {
                Vector3 tileV3;
                tileV3 = new Vector3();
                // Rows run along world x and columns along world z; with a tile size of 1.2, cell
                // (2, 3) gets pos (2.4, 0, 3.6).
                tileV3.x = vIndex * m_tileSize;
                tileV3.z = hIndex * m_tileSize;

                GameObject boxObj = new GameObject("Tile");
                boxObj.transform.parent = m_parentObject.transform;
                BoxCollider box = boxObj.AddComponent<BoxCollider>();
                // A thin trigger slab, 0.05 high and centred 0.1 above the tile origin, covering
                // the full cell so each tile can be found by collider and by the "Tile" tag.
                box.center = new Vector3(0, 0.1f, 0);
                box.size = new Vector3(m_tileSize, 0.05f, m_tileSize);
                box.isTrigger = true;
                boxObj.tag = "Tile";

                Tile tile = null;
                tile = boxObj.AddComponent<Tile>();
                tile.pos = tileV3;
                tile.SetTileIndex(this, vIndex, hIndex);
                m_tileArray[vIndex, hIndex] = tile;
            }
        }
        m_left = 0;
        m_right = numHorizontalTile;
        m_top = 0;
        m_bottom = numVerticalTile;
    }

    /// <summary>
    /// The PathFinding reset and the tile resets come first, so the per-unit marks below start from
    /// a clean state each turn. A null turnUnit leaves only that reset done.
    /// </summary>
    public void ResetTileProperty(Unit turnUnit)
    {
        pathFinding.Reset();
        pathFinding.ResetTrail(); // ResetTileProperty()로 Trail도 초기화
        for (int vetIndex = 0; vetIndex < m_bottom; vetIndex++)
        {
            for (int horIndex = 0; horIndex < m_right; horIndex++)
            {
                m_tileArray[vetIndex, horIndex].ReSetProperty();
            }
        }
        if (turnUnit == null)
        {
            return;
        }
        List<Unit> unitList = ObjectManager.Instance.GetUnitList();
        for (int i = 0; i < unitList.Count; i++)
        {
            Unit unit = unitList[i];
            Tile unitTile = unit.GetCurrTile();
            unitTile.SetProperty(turnUnit);
            // A gigantic unit also marks the tiles around its own, but only when the turn unit is
            // not gigantic itself; otherwise the gigantic unit marks only its own tile.
            if (unit.IsGigantic() == true &&
                 turnUnit.IsGigantic() == false)
            {
                List<Tile> collectNearList = new List<Tile>();
                unitTile.CollectNearTile(collectNearList, includeSelf: true);
                for (int j = 0; j < collectNearList.Count; j++)
                {
                    collectNearList[j].SetProperty(turnUnit);
                }
                collectNearList.Clear();
                collectNearList = null;
            }
        }
    }

    public Dictionary<int, Tile> GetPlayerGenList()
    {
        return m_playerGenList;
    }
    /// <summary>
    /// An index outside 0 to Count-1 is logged and replaced by spawn 0. Either way the result is
    /// the nearest free, walkable tile to that spawn, which may be null.
    /// </summary>
    public Tile GetPlayerGen(int genIndex)
    {
        if (genIndex < 0 || m_playerGenList.Count <= genIndex)
        {
            UnityEngine.Debug.Log(string.Format("max={0}, index={1} Out of Bounds", m_playerGenList.Count, genIndex)); 
            return FindNearEmptyTile(m_playerGenList[0]);
        }
        return FindNearEmptyTile(m_playerGenList[genIndex]);
    }
    public Tile GetRandomPlayerGen()
    {
        return GetRandomGen(m_playerGenList);
    }
    public Tile GetNpcGen(int genIndex)
    {
        if (genIndex < 0 || m_npcGenList.Count <= genIndex)
        {
            UnityEngine.Debug.Log(string.Format("max={0}, index={1} Out of Bounds", m_npcGenList.Count, genIndex));
            return FindNearEmptyTile(m_npcGenList[0]);
        }
        return FindNearEmptyTile(m_npcGenList[genIndex]);
    }
    public Tile GetRandomNpcGen()
    {
        return GetRandomGen(m_npcGenList);
    }

    public Tile GetEnemyGen(int genIndex)
    {
        if (genIndex < 0 || m_enemyGenList.Count <= genIndex)
        {
            UnityEngine.Debug.Log(string.Format("max={0}, index={1} Out of Bounds", m_enemyGenList.Count, genIndex));
            return FindNearEmptyTile(m_enemyGenList[0]);
        }
        return FindNearEmptyTile(m_enemyGenList[genIndex]);
    }
    public Tile GetRandomEnemyGen()
    {
        return GetRandomGen(m_enemyGenList);
    }
    /// <summary>
    /// Picks at random among the spawn tiles with no unit on them. For example, with 4 spawns of
    /// which 3 are taken, the free one is returned. If all are taken, a random spawn is chosen and
    /// the nearest free tile to it is searched for; with no spawns at all, player spawn 0 is used.
    /// </summary>
    public Tile GetRandomGen(Dictionary<int, Tile> randomSourceList)
    {
        List<Tile> genList = new List<Tile>();
        Dictionary<int, Tile>.Enumerator iter = randomSourceList.GetEnumerator();
        while(iter.MoveNext())
        {
            if (iter.Current.Value.GetUseUnit() != null)
            {
                continue;
            }
            genList.Add(iter.Current.Value);
        }
        Tile returnTile = null;
        if (genList.Count == 0)
        {
            if (randomSourceList.Count > 0)
            {
                List<Tile> sourceTiles = new List<Tile>(randomSourceList.Values);
                returnTile = FindNearEmptyTile(sourceTiles[UnityEngine.Random.Range(0, sourceTiles.Count)]);
            }
            else
            {
                returnTile = GetPlayerGen(0);
            }
        }
        else
        {
            returnTile = genList[UnityEngine.Random.Range(0, genList.Count)];
        }
        genList.Clear();
        genList = null;
        return returnTile;
    }
    /// <summary>
    /// Scans every waypoint for the smallest straight-line distance between tile positions. On a
    /// tie, the first one met by the dictionary scan is kept, because the test is a strict
    /// less-than.
    /// </summary>
    public WayPointInfo FindNearWayPoint(Tile currTile)
    {
        if (m_wayPointList.Count == 0)
        {
            return null;
        }
        float minDistance = 999999.0f;
        WayPointInfo minWayPoint = null;
        Dictionary<int, WayPointInfo>.Enumerator iter = m_wayPointList.GetEnumerator();
        while (iter.MoveNext())
        {
            float distance = UnityEngine.Vector3.Distance(currTile.pos, iter.Current.Value._Tile.pos);
            if (distance < minDistance)
            {
                minWayPoint = iter.Current.Value;
                minDistance = distance;
            }
        }
        return minWayPoint;
    }
    /// <summary>
    /// Returns the waypoint after info, wrapping at the end; with 4 waypoints, 1 leads to 2 and 3
    /// leads to 0.
    /// </summary>
    public WayPointInfo FindNextWayPoint(WayPointInfo info)
    {
        if (m_wayPointList.Count == 0)
        {
            return null;
        }
        if (info._wayPointIndex >= m_wayPointList.Count - 1)
        {
            return m_wayPointList[0];
        }
        return m_wayPointList[info._wayPointIndex + 1];
    }

    /// <summary>
    /// Returns the tile itself when it is free and walkable. Otherwise it runs a depth-first search
    /// outward through walkable tiles and returns the first free one found, which need not be the
    /// closest. The result is null when none is reachable.
    /// </summary>
    public Tile FindNearEmptyTile(Tile tile)
    {
        if (tile.GetUseUnit() == null &&
             tile.CheckEnableMoveMapType() == true)
        {
            return tile;
        }

        List<Tile> closeTileList = new List<Tile>();
        Tile rtnTile = ProcessFindNearEmptyTile(tile, closeTileList);
        if (rtnTile == null)
        {
            UnityEngine.Debug.Log("AAAAAA");
            return null;
        }
        return rtnTile;
    }

    /// <summary>
    /// Recursive step of the depth-first search. closeTileList holds visited tiles, and blocked
    /// tiles are closed without expanding them, so the search never crosses terrain that cannot be
    /// walked.
    /// </summary>
    Tile ProcessFindNearEmptyTile(Tile tile, List<Tile> closeTileList)
    {
        if (tile == null)
        {
            return null;
        }
        if (closeTileList.Contains(tile) == true)
        {
            return null;
        }
        if (tile.CheckEnableMoveMapType() == false)
        {
            closeTileList.Add(tile);
            return null;
        }

        //자식노드 먼저 입력하고 확인.
        List<Tile> nearTileList = new List<Tile>();
        // Checks all immediate neighbours (and the tile itself) for a free walkable spot before
        // going deeper, so a free adjacent tile is always preferred over a farther one.
        tile.CollectNearTile(nearTileList, includeSelf: true);
        for (int i = 0; i < nearTileList.Count; i++)
        {
            if (nearTileList[i].GetUseUnit() != null)
            {
                continue;
            }
            if (nearTileList[i].CheckEnableMoveMapType() == false)
            {
                continue;
            }
            return nearTileList[i];
        }

        //본인을 닫힌리스트에 추가.
        closeTileList.Add(tile);
        //자식노드를 조사.
        for (int i = 0; i < nearTileList.Count; i++)
        {
            //자식의 자식을 테스트.
            Tile rtnTile = ProcessFindNearEmptyTile(nearTileList[i], closeTileList);
            if (rtnTile != null)
            {
                return rtnTile;
            }
        }
        return null;
    }

    /// <summary>
    /// The single PathFinding created in Awake, shared by every caller; ResetTileProperty resets it
    /// each turn.
    /// </summary>
    public PathFinding pathFinding
    {
        get
        {
            return m_pathFinding;
        }
    }
}
