/*
 * Waypoint marker placed on a tile, using a fixed WayPoint material set in Awake. It shows its
 * index in a label. Its selector highlight is cloned in Awake and parented under the tool's tile
 * list object. Click shows the selector, Reset hides it, and the selector is destroyed together
 * with the marker.
 */
using UnityEngine;

public class BattleMapToolWayPoint : BattleMapToolBasicObject
{
	BattleMapToolTile m_parentTile;

    GameObject m_selector;
   

	public UILabel m_text; 
	public int m_index;

	public BattleMapToolWayPoint()
	{
	}

	public int wayPointIndex
    {
        get { return m_index; }
        set
        {
			// The label is written before the index is stored, so m_text must be assigned first.
			m_text.text = string.Format("{0}", value);
            m_index = value;
        }
    }

	private void Awake()
	{
		m_selector = ResourceManager.Instance.ClonePrefab("ObjectSelector");
		m_selector.gameObject.SetActive(false);
		// BattleMapTool.Instance must exist before a waypoint is created.
		m_selector.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
		Material mat = (Material)Resources.Load("Materials/Tile/Editor/WayPoint", typeof(Material));
		gameObject.GetComponent<Renderer>().material = mat;
	}

	private void OnDestroy()
	{
		GameObject.Destroy(m_selector.gameObject);
	}
	
	// Use this for initialization
	private void Start () 
	{
		
	}
	
	// Update is called once per frame
	private void Update () 
	{
		
	}

	public override void Reset()
	{
		m_selector.gameObject.SetActive(false);
	}

	public override void Click()
	{
		RefreshSelector();
		m_selector.gameObject.SetActive(true);
	}

	public void RefreshSelector()
	{
		// The selector is the same fixed flat box as the spawn markers use, centred on the
		// waypoint's pivot.
		m_selector.transform.localScale = new Vector3(1.2f, 0.4f, 1.2f);
		Vector3 pos = this.pos;
		m_selector.transform.position = pos;
	}

	public BattleMapToolTile parentTile
    {
        get { return m_parentTile; }
        set
        {
            m_parentTile = value;
        }
    }

	public override bool IsWayPoint()
	{
		return true;
	}
}
