/*
 * Freely placed map object that shows a selector box sized to its BoxCollider when clicked. While
 * selected, it can be nudged on the X/Z plane with the arrow keys. Reset hides the selector and
 * stops keyboard movement.
 */
using UnityEngine;

public class BattleMapToolObject : BattleMapToolBasicObject
{
    GameObject m_selector;
	/// <summary>
	/// Set by Click and cleared by Reset. The arrow keys move the object only while this is true.
	/// </summary>
	bool m_click = false;
    Vector3 m_tempPos;
	/// <summary>
	/// Follows Left Shift key-down and key-up events every frame, even while the object is not
	/// selected, so the state stays correct by the time it is clicked.
	/// </summary>
	bool m_clickShift = false;
	
	public BattleMapToolObject()
	{
	}

	private void Awake()
	{
		
	}
	
	// Use this for initialization
	void Start () 
	{
		m_selector = ResourceManager.Instance.ClonePrefab("ObjectSelector");
		m_selector.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.LeftShift))
		{
			m_clickShift = true;
		}
		
		if(Input.GetKeyUp(KeyCode.LeftShift))
		{
			m_clickShift = false;
		}
        
        if(!m_click)
        {
            return;
        }
		// Each arrow key press moves the object 0.1 units, or 1.0 with Left Shift held. Holding an
		// arrow key does not repeat, because GetKeyDown fires once per press.
		float move = 0.1f;
		if(m_clickShift)
		{
			move *= 10f;
		}
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
            m_tempPos = transform.position;
            m_tempPos.x -= move;
            transform.position = m_tempPos;
            RefreshSelector();
		}
        if(Input.GetKeyDown(KeyCode.UpArrow))
		{
            m_tempPos = transform.position;
            m_tempPos.z += move;
            transform.position = m_tempPos;
            RefreshSelector();
		}
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
            m_tempPos = transform.position;
            m_tempPos.x += move;
            transform.position = m_tempPos;
            RefreshSelector();
		}
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
            m_tempPos = transform.position;
            m_tempPos.z -= move;
            transform.position = m_tempPos;
            RefreshSelector();
		}
	}

	public override void Reset()
	{
		m_selector.gameObject.SetActive(false);
        m_click = false;
	}

	public override void Click()
	{
		RefreshSelector();
		m_selector.gameObject.SetActive(true);
        m_click = true;
	}

	public void RefreshSelector()
	{
		// The object must have a BoxCollider. The selector copies the collider's size and is
		// raised by half its height, so a size.y of 2 lifts it by 1 and centres it over an object
		// whose pivot sits at its base.
		BoxCollider collider = gameObject.GetComponent<BoxCollider>();
		m_selector.transform.localScale = collider.size;
		Vector3 pos = this.pos;
		pos.y += collider.size.y / 2f;
		m_selector.transform.position = pos;
	}

	public override bool IsMapObject()
	{
		return true;
	}
}
