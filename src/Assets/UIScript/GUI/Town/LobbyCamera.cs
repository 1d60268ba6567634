/*
 * Drags the lobby camera sideways while the left mouse button is held and, after an object is
 * picked, eases the camera to that object's position. SetMoveStart begins a drag. Each Update
 * moves a fixed step in the direction of horizontal mouse motion, clamps against the SetRange
 * bounds, and ends the drag when the button is released. The easing started by SelectObject only
 * advances during a drag.
 */
using UnityEngine;

public class LobbyCamera : FFMonoBehaviour
{
	static private LobbyCamera instance;
	
	private float m_adjustTime;
	
	private bool m_adjust;
	
	private Vector3 m_clickPos;
	
	private Vector3 m_adjustStartPos;
	
	static public LobbyCamera Instance
	{
		get
		{
			return instance ;
		}
	}
	
	public override void Awake()
	{
		base.Awake();
		instance = this;
	}
	
	public void Update()
	{
		if( m_moving == false ) {
			return;
		}
		
		if( Input.GetMouseButton(0) == false ) {
			m_moving = false;
			return;
		}
		
		if( m_adjust == false ){
			// The factor of 3 makes the ease last about a third of a second; on reaching 1 the
			// position snaps to the target.
			m_adjustTime += Time.deltaTime*3.0f;
			transform.position = Vector3.Lerp(m_adjustStartPos, m_clickPos, m_adjustTime);
			if( m_adjustTime >= 1.0f ) {
				transform.position = m_clickPos;
				m_adjust = true;
			}
		}
		Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - m_moveDragOrigin);
		// The sign is flipped, so dragging right moves the camera left.
		pos.x = -pos.x;
		pos.y = 0.0f;
		pos.z = 0.0f;
		// Normalizing makes the speed independent of drag distance: any horizontal motion gives a
		// 0.3 step along local x, and no motion gives a zero vector.
		pos.Normalize();
		pos *= 0.3f;
		transform.Translate(pos, Space.Self);
		
		// Only x is compared; crossing a bound snaps the whole position, y and z included, to that
		// bound vector.
		if( transform.position.x <= m_start.x ) {
			transform.position = m_start;
		}
		
		if( transform.position.x >= m_end.x ) {
			transform.position = m_end;
		}
		
		m_moveDragOrigin = Input.mousePosition;
	}
	
	public void SetMoveStart()
	{
		m_moving = true;
		
		m_moveDragOrigin = Input.mousePosition;
	}
	
	private Vector3 m_start, m_end;
	
	public void SetRange(Vector3 startPos, Vector3 endPos)
	{
		m_start = startPos;
		
		m_end = endPos;
	}
	
	private bool m_moving;
	private Vector3 m_moveDragOrigin;
	
	public void SelectObject(Vector3 pos)
	{
		m_clickPos = pos;
		
		m_adjust = false;
		
		m_adjustTime = 0.0f;
		
		m_adjustStartPos = transform.position;
	}
}
