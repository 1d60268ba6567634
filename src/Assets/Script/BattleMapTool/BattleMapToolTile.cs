/*
 * Editable grid cell with a terrain type, spawn indices and a height level from 1 to 4. For each
 * level it keeps one cloned tile model, parented under the tool's tile list object. The cell's own
 * renderer acts as a highlight that stays transparent until Click makes it 80 percent opaque, and
 * Reset clears it. RefreshHeight scales the cell and stacks the models, and GetObjectPos returns
 * the height at which placed objects stand.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleMapToolTile : BattleMapToolBasicObject
{
	int m_playerGenIndex;
	int m_enemyGenIndex;

    /// <summary>
    /// Holds one model per AddTile call. The models are not children of this cell, so OnDestroy and
    /// ChangeTile destroy them explicitly.
    /// </summary>
    List<GameObject> m_levelList = new List<GameObject>();
	MapTerrain m_terrain;
    /// <summary>
    /// Set to 1 in Awake. AddLevel and RemoveLevel keep it between 1 and 4.
    /// </summary>
    int m_level;
    float m_levelHeight = 0.2f;

	public BattleMapToolTile()
	{
	}

	public MapTerrain terrainType
	{
		get { return m_terrain; }
		set
		{
			m_terrain = value;
		}
	}

	public int playerGenIndex
    {
        get { return m_playerGenIndex; }
        set
        {
            m_playerGenIndex = value;
            
        }
    }

    public int enemyGenIndex
    {
        get { return m_enemyGenIndex; }
        set
        {
            m_enemyGenIndex = value;
            
        }
    }

	private void Awake()
	{
		m_level = 1;
	}

	private void OnDestroy()
	{
        for (int i = 0; i < m_levelList.Count; ++i)
        {
            GameObject.Destroy(m_levelList[i]);
        }
        m_levelList.Clear();
	}
	
	// Use this for initialization
	void Start () 
	{
		// Keeps the material's colour but sets alpha to 0, so the highlight is invisible until
		// Click.
		m_originColor = gameObject.GetComponent<Renderer>().material.color;
		m_originColor.a = 0;
		gameObject.GetComponent<Renderer>().material.color = m_originColor;

		// A value of -1 means no spawn is assigned. These are set in Start, so any value assigned
		// before Start runs is overwritten.
		m_playerGenIndex = -1;
		m_enemyGenIndex = -1;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public override bool IsTile()
	{
		return true;
	}

	public override void Reset()
	{
		m_originColor.a = 0;
		gameObject.GetComponent<Renderer>().material.color = m_originColor;;
	}

	public override void Click()
	{
		m_originColor.a = 0.8f;
		gameObject.GetComponent<Renderer>().material.color = m_originColor;
	}	
    
    public void AddTile()
    {
		AddTileModel();
        RefreshHeight();
    }

 
	public void AddTileModel()
	{
		// Water01 and Soil01 get the NoMoveTile prefab; every other terrain gets MoveTile1.
		string name = "MoveTile1";
		if(m_terrain == MapTerrain.Water01 
			|| m_terrain == MapTerrain.Soil01) //물,늪일경우 갈수 없는 타일로 생성
		{
			name = "NoMoveTile";
		}
		
		GameObject tile = ResourceManager.Instance.ClonePrefab(name);
		tile.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
		m_levelList.Add(tile);
	}


    public void RefreshHeight()
    {
		Vector3 scale = this.transform.localScale;
        // With level 3 and a step of 0.2, the scale Y becomes 0.4 and the centre Y becomes 0.2, so
        // the cell spans 0 to 0.4. Level 1 gives a scale Y of 0.
        scale.y =  (m_level-1) * m_levelHeight;
		this.transform.localScale = scale;
		
		Vector3 pos = this.pos;
        pos.y = (m_levelHeight * (m_level-1) ) / 2;
		this.pos = pos;
		// The models reuse the cell's X and Z and are stacked at local Y 0, 0.2, 0.4 and so on.
		// Each model's height comes from its list index, not from the level.
		for(int i = 0; i < m_levelList.Count; ++i)
		{
            pos.y = m_levelHeight * i;
            m_levelList[i].gameObject.transform.localPosition = pos;
		}
    }

	
	/// <summary>
	/// Stops at level 4. The model just added is tinted MoveTile2, 3 or 4 by indexing the list at
	/// level minus 1, which relies on the list holding exactly one model per level.
	/// </summary>
	public void AddLevel()
    {
        if(m_level >= 4)
        {
            return;
        }
        
        ++m_level;
        AddTile();
        if(m_level == 2)
        {
            m_levelList[1].gameObject.GetComponent<Renderer>().material = (Material)Resources.Load("Materials/Tile/Editor/MoveTile2");
        }
        else if(m_level == 3)
        {
            m_levelList[2].gameObject.GetComponent<Renderer>().material = (Material)Resources.Load("Materials/Tile/Editor/MoveTile3");
        }
        else if(m_level == 4)
        {
            m_levelList[3].gameObject.GetComponent<Renderer>().material = (Material)Resources.Load("Materials/Tile/Editor/MoveTile4");
        }
        else
        {
             m_levelList[3].gameObject.GetComponent<Renderer>().material = (Material)Resources.Load("Materials/Tile/Editor/MoveTile1");
        }
    }

    public void RemoveLevel()
    {
        if(m_level <= 1)
        {
            return;
        }
        --m_level;
        // Destroys the top model so the list keeps one model per level. Level 1 cannot be removed.
        GameObject.Destroy(m_levelList[m_levelList.Count-1]);
        m_levelList.RemoveAt(m_levelList.Count-1);
        RefreshHeight();
    }

    /// <summary>
    /// Choosing the current terrain does nothing. Otherwise every model is destroyed and one is
    /// rebuilt per level from the new terrain's prefab. The rebuilt models carry the prefab's own
    /// material instead of the per-level tints from AddLevel.
    /// </summary>
    public void ChangeTile(MapTerrain terrain)
    {
        if(m_terrain == terrain)
        {
            return;
        }
        m_terrain = terrain;
        for(int i = 0 ; i < m_levelList.Count; ++i)
        {
            GameObject.Destroy(m_levelList[i].gameObject);
        }
        m_levelList.Clear();

        for(int i = 0 ; i < m_level; ++i)
        {
            AddTile();
        }
    }

    public int GetLevel()
    {
        return m_level;
    }
    
    public Vector3 GetObjectPos()
    {
        Vector3 pos = this.pos;
        // Returns the tile's top surface height, the level times 0.2, so level 2 gives Y 0.4.
        pos.y = m_levelHeight * m_level;
        return pos;
    }
}
