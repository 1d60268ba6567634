using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class BattleMapTool : FFMonoBehaviour
{
	static BattleMapTool instance;
	public static BattleMapTool Instance
	{
		get { return instance; }
	}

	public GameObject m_tileListObject;
	public TilePopUpMenu m_tilePopUpMenu;
	public ObjectPopUpMenu m_objectPopUpMenu;
	public BattleMapToolLoadPanel m_loadPanel;
	public UIGrid m_tileButtonGrid;
	public UIInput m_mapNameInput;

	public int m_sizeX = 10;
	public int m_sizeY = 10;
	public float m_tileSize = 1.2f;

	BattleMapToolTile[,] m_tileArray;
	List<BattleMapToolBasicObject> m_objectList = new List<BattleMapToolBasicObject>();
	List<TileListButton> m_tileButtonList = new List<TileListButton>();
	BattleMapToolBasicObject m_clickObject;
	MapTerrain m_selectTerrain = MapTerrain.None;
	XmlNode m_background;
	bool m_showPopUp;

	public override void Awake()
	{
		base.Awake();

		instance = this;

		ResourceManager.Instance.LoadAllPrefab();

		// 씬의 UI(UI 카메라)와 툴 카메라: 맵 위에서 내려다본다.
		Util.GetUiRoot();
		GameObject cameraObject = ResourceManager.Instance.ClonePrefab("BattleMapToolCamera");
		cameraObject.transform.position = new Vector3(m_sizeX * m_tileSize * 0.5f, 15.0f, m_sizeY * m_tileSize * 0.5f);
		cameraObject.transform.rotation = Quaternion.Euler(90.0f, 0.0f, 0.0f);
	}

	void Start()
	{
		m_tilePopUpMenu.Show(false);
		m_objectPopUpMenu.Show(false);

		foreach (MapTerrain terrain in Enum.GetValues(typeof(MapTerrain)))
		{
			if (terrain == MapTerrain.None)
			{
				continue;
			}
			GameObject buttonObject = ResourceManager.Instance.ClonePrefab("TileListButton");
			TileListButton button = buttonObject.GetComponent<TileListButton>();
			buttonObject.name = terrain.ToString();
			button.terrainType = terrain;
			Util.AddGridChild(buttonObject, m_tileButtonGrid);
			m_tileButtonList.Add(button);
		}

		NewButton();
	}

	void Update()
	{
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

		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}

		BattleMapToolBasicObject pickObject = PickObject();
		if (pickObject == null)
		{
			ResetObject();
			return;
		}

		// 선택된 오브젝트를 다시 누르면 메뉴를 띄운다.
		if (pickObject == m_clickObject)
		{
			m_showPopUp = true;
			return;
		}

		ResetObject();
		m_clickObject = pickObject;
		m_clickObject.Click();

		if (m_clickObject.IsTile() && m_selectTerrain != MapTerrain.None)
		{
			((BattleMapToolTile)m_clickObject).ChangeTile(m_selectTerrain);
		}
	}

	// 메뉴는 메뉴 자신의 클릭 처리(Update) 후에 띄운다.
	void LateUpdate()
	{
		if (!m_showPopUp)
		{
			return;
		}
		m_showPopUp = false;

		if (m_clickObject == null)
		{
			return;
		}

		if (m_clickObject.IsTile())
		{
			m_tilePopUpMenu.Show(true, m_clickObject);
		}
		else if (m_clickObject.IsMapObject())
		{
			m_objectPopUpMenu.Show(true, m_clickObject);
		}
	}

	BattleMapToolBasicObject PickObject()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray);

		// 가깝게 선택되어 잡히는 오브젝트
		BattleMapToolBasicObject pickObject = null;
		float nearlyDistance = 999999.0f;
		for (int i = 0; i < hits.Length; ++i)
		{
			BattleMapToolBasicObject basicObject = hits[i].collider.GetComponent<BattleMapToolBasicObject>();
			if (basicObject == null || hits[i].distance >= nearlyDistance)
			{
				continue;
			}
			pickObject = basicObject;
			nearlyDistance = hits[i].distance;
		}
		return pickObject;
	}

	public void ResetObject()
	{
		if (m_clickObject != null)
		{
			m_clickObject.Reset();
		}
		m_clickObject = null;
		m_tilePopUpMenu.Show(false);
		m_objectPopUpMenu.Show(false);
	}

	public BattleMapToolBasicObject GetClickbject()
	{
		return m_clickObject;
	}

	// 타일 버튼: 선택한 지형으로 누르는 타일을 바꾼다. (None 이면 해제)
	public void ChangeTile(MapTerrain terrain)
	{
		m_selectTerrain = terrain;
		for (int i = 0; i < m_tileButtonList.Count; ++i)
		{
			if (m_tileButtonList[i].terrainType != terrain)
			{
				m_tileButtonList[i].m_button.ShowSelect(false);
			}
		}

		if (terrain != MapTerrain.None && m_clickObject != null && m_clickObject.IsTile())
		{
			((BattleMapToolTile)m_clickObject).ChangeTile(terrain);
		}
	}

	public void RemoveObject()
	{
		if (m_clickObject == null || m_clickObject.IsTile())
		{
			return;
		}

		m_objectList.Remove(m_clickObject);
		GameObject.Destroy(m_clickObject.gameObject);
		m_clickObject = null;
	}

	void LoadButton()
	{
		ResetObject();
		m_loadPanel.OpenPanel();
	}

	public void NewButton()
	{
		ClearMap();
		m_mapNameInput.value = string.Empty;
		m_tileArray = new BattleMapToolTile[m_sizeX, m_sizeY];
		FillTile();
	}

	void ClearMap()
	{
		ResetObject();
		if (m_tileArray != null)
		{
			foreach (BattleMapToolTile tile in m_tileArray)
			{
				if (tile != null)
				{
					GameObject.Destroy(tile.gameObject);
				}
			}
		}
		m_tileArray = null;

		for (int i = 0; i < m_objectList.Count; ++i)
		{
			GameObject.Destroy(m_objectList[i].gameObject);
		}
		m_objectList.Clear();
		m_background = null;
	}

	void FillTile()
	{
		for (int x = 0; x < m_tileArray.GetLength(0); ++x)
		{
			for (int y = 0; y < m_tileArray.GetLength(1); ++y)
			{
				if (m_tileArray[x, y] == null)
				{
					CreateTile(x, y, MapTerrain.Brick01, 1);
				}
			}
		}
	}

	BattleMapToolTile CreateTile(int x, int y, MapTerrain terrain, int level)
	{
		GameObject tileObject = ResourceManager.Instance.ClonePrefab("BattleMapToolTile");
		tileObject.transform.parent = m_tileListObject.transform;
		tileObject.name = string.Format("Tile_{0}_{1}", x, y);
		if (tileObject.GetComponent<BoxCollider>() == null)
		{
			tileObject.AddComponent<BoxCollider>();
		}

		BattleMapToolTile tile = tileObject.GetComponent<BattleMapToolTile>();
		tile.pos = new Vector3(x * m_tileSize, 0.0f, y * m_tileSize);
		tile.terrainType = terrain;
		tile.AddTile();
		for (int i = 1; i < level; ++i)
		{
			tile.AddLevel();
		}

		m_tileArray[x, y] = tile;
		return tile;
	}

	void AddGenObject(BattleMapToolTile tile, TeamIndex teamIndex, int genIndex)
	{
		GameObject genObject = ResourceManager.Instance.ClonePrefab("BattleMapToolGenObject");
		genObject.transform.parent = m_tileListObject.transform;

		BattleMapToolGenObject gen = genObject.GetComponent<BattleMapToolGenObject>();
		gen.pos = tile.GetObjectPos();
		gen.parentTile = tile;
		gen.teamIndex = teamIndex;
		gen.genIndex = genIndex;
		m_objectList.Add(gen);
	}

	void AddWayPoint(BattleMapToolTile tile, int wayPointIndex)
	{
		GameObject wayPointObject = ResourceManager.Instance.ClonePrefab("BattleMapToolWayPoint");
		wayPointObject.transform.parent = m_tileListObject.transform;

		BattleMapToolWayPoint wayPoint = wayPointObject.GetComponent<BattleMapToolWayPoint>();
		wayPoint.pos = tile.GetObjectPos();
		wayPoint.parentTile = tile;
		wayPoint.wayPointIndex = wayPointIndex;
		m_objectList.Add(wayPoint);
	}

	void AddMapObject(string objectName, Vector3 pos, int angle)
	{
		GameObject obj = ResourceManager.Instance.ClonePrefab(objectName);
		obj.transform.parent = m_tileListObject.transform;

		BattleMapToolObject mapObject = obj.GetComponent<BattleMapToolObject>();
		if (mapObject == null)
		{
			mapObject = obj.AddComponent<BattleMapToolObject>();
		}
		if (obj.GetComponent<BoxCollider>() == null)
		{
			obj.AddComponent<BoxCollider>();
		}

		mapObject.mapObjectName = objectName;
		mapObject.pos = pos;
		if (angle != 0)
		{
			mapObject.RotateObject(angle);
		}
		m_objectList.Add(mapObject);
	}

	// TileManager.SetMap 과 같은 형식으로 읽는다.
	public void LoadMap(string mapName)
	{
		TextAsset textAsset = Resources.Load("GameData/Map/" + mapName) as TextAsset;
		if (textAsset == null)
		{
			Debug.Log(string.Format("{0}.xml file is null!!", mapName));
			return;
		}

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(textAsset.text);
		XmlNode rootNode = doc.SelectSingleNode("PROPERTY");
		if (rootNode == null)
		{
			return;
		}

		ClearMap();
		m_mapNameInput.value = mapName;

		foreach (XmlNode node in rootNode.ChildNodes)
		{
			switch (node.Name)
			{
			case "BACKGROUND":
				m_background = node;
				break;
			case "GRID":
				foreach (XmlNode gridNode in node.ChildNodes)
				{
					if (gridNode.Name == "SIZE")
					{
						m_tileArray = new BattleMapToolTile[GetIntAttribute(gridNode, "x", 0), GetIntAttribute(gridNode, "y", 0)];
					}
					else if (gridNode.Name == "TILE")
					{
						LoadTile(gridNode);
					}
				}
				break;
			case "OBJECT":
				foreach (XmlNode objNode in node.ChildNodes)
				{
					if (objNode.Name != "OBJ")
					{
						continue;
					}
					Vector3 pos = new Vector3(GetFloatAttribute(objNode, "x"), GetFloatAttribute(objNode, "y"), GetFloatAttribute(objNode, "z"));
					string objectName = objNode.Attributes["name"] == null ? string.Empty : objNode.Attributes["name"].Value;
					AddMapObject(objectName, pos, GetIntAttribute(objNode, "angle", 0));
				}
				break;
			}
		}

		if (m_tileArray == null)
		{
			m_tileArray = new BattleMapToolTile[m_sizeX, m_sizeY];
		}
		FillTile();
	}

	void LoadTile(XmlNode node)
	{
		MapTerrain terrain = MapTerrain.Brick01;
		if (node.Attributes["index"] != null)
		{
			terrain = (MapTerrain)Enum.Parse(typeof(MapTerrain), node.Attributes["index"].Value);
		}

		BattleMapToolTile tile = CreateTile(GetIntAttribute(node, "x", 0), GetIntAttribute(node, "y", 0), terrain, GetIntAttribute(node, "level", 0) + 1);

		int playerGen = GetIntAttribute(node, "playergen", -1);
		int npcGen = GetIntAttribute(node, "npcgen", -1);
		int enemyGen = GetIntAttribute(node, "enemygen", -1);
		int wayPoint = GetIntAttribute(node, "waypoint", -1);
		if (playerGen != -1)
		{
			AddGenObject(tile, TeamIndex.PLAYER, playerGen);
		}
		if (npcGen != -1)
		{
			AddGenObject(tile, TeamIndex.NPC, npcGen);
		}
		if (enemyGen != -1)
		{
			AddGenObject(tile, TeamIndex.ENEMY, enemyGen);
		}
		if (wayPoint != -1)
		{
			AddWayPoint(tile, wayPoint);
		}
	}

	int GetIntAttribute(XmlNode node, string name, int defaultValue)
	{
		XmlAttribute attribute = node.Attributes[name];
		return attribute == null ? defaultValue : int.Parse(attribute.Value);
	}

	float GetFloatAttribute(XmlNode node, string name)
	{
		XmlAttribute attribute = node.Attributes[name];
		return attribute == null ? 0.0f : float.Parse(attribute.Value);
	}

	// GameData/Map/<맵 이름>.xml 에 저장
	public void SaveButton()
	{
		string mapName = m_mapNameInput.value;
		if (mapName == string.Empty)
		{
			Debug.Log("맵 이름을 입력 해 주세요.");
			return;
		}

		XmlDocument doc = new XmlDocument();
		doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
		XmlNode root = doc.AppendChild(doc.CreateElement("PROPERTY"));
		if (m_background != null)
		{
			root.AppendChild(doc.ImportNode(m_background, true));
		}

		XmlElement gridElement = doc.CreateElement("GRID");
		root.AppendChild(gridElement);

		int sizeX = m_tileArray.GetLength(0);
		int sizeY = m_tileArray.GetLength(1);
		XmlElement sizeElement = doc.CreateElement("SIZE");
		sizeElement.SetAttribute("x", sizeX.ToString());
		sizeElement.SetAttribute("y", sizeY.ToString());
		gridElement.AppendChild(sizeElement);

		Dictionary<BattleMapToolTile, XmlElement> tileElementList = new Dictionary<BattleMapToolTile, XmlElement>();
		for (int x = 0; x < sizeX; ++x)
		{
			for (int y = 0; y < sizeY; ++y)
			{
				BattleMapToolTile tile = m_tileArray[x, y];
				XmlElement tileElement = doc.CreateElement("TILE");
				tileElement.SetAttribute("x", x.ToString());
				tileElement.SetAttribute("y", y.ToString());
				tileElement.SetAttribute("index", tile.terrainType.ToString());
				// 게임(TileManager)의 level 은 바닥 위로 올린 단 수
				tileElement.SetAttribute("level", (tile.GetLevel() - 1).ToString());
				gridElement.AppendChild(tileElement);
				tileElementList.Add(tile, tileElement);
			}
		}

		XmlElement objectElement = doc.CreateElement("OBJECT");
		for (int i = 0; i < m_objectList.Count; ++i)
		{
			BattleMapToolBasicObject basicObject = m_objectList[i];
			if (basicObject.IsGenObject())
			{
				BattleMapToolGenObject gen = (BattleMapToolGenObject)basicObject;
				string genName = gen.teamIndex == TeamIndex.ENEMY ? "enemygen" : (gen.teamIndex == TeamIndex.NPC ? "npcgen" : "playergen");
				tileElementList[gen.parentTile].SetAttribute(genName, gen.genIndex.ToString());
			}
			else if (basicObject.IsWayPoint())
			{
				BattleMapToolWayPoint wayPoint = (BattleMapToolWayPoint)basicObject;
				tileElementList[wayPoint.parentTile].SetAttribute("waypoint", wayPoint.wayPointIndex.ToString());
			}
			else if (basicObject.IsMapObject())
			{
				XmlElement element = doc.CreateElement("OBJ");
				element.SetAttribute("x", string.Format("{0}", basicObject.pos.x));
				element.SetAttribute("y", string.Format("{0}", basicObject.pos.y));
				element.SetAttribute("z", string.Format("{0}", basicObject.pos.z));
				element.SetAttribute("name", basicObject.mapObjectName);
				element.SetAttribute("angle", basicObject.angle.ToString());
				objectElement.AppendChild(element);
			}
		}
		root.AppendChild(objectElement);

		doc.Save(Application.dataPath + "/Resources/GameData/Map/" + mapName + ".xml");
	}
}
