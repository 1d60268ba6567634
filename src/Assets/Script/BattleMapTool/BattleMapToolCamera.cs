/*
 * Mouse-driven editor camera rig, with a static Instance set in Awake. Each frame the scroll wheel
 * moves the inner camera along its local Z. Middle-drag pans the rig across the horizontal plane.
 * Right-drag yaws the rig and pitches the child camera node.
 */
using System;
using UnityEngine;

public class BattleMapToolCamera : FFMonoBehaviour
{
	static BattleMapToolCamera instance;
	public static BattleMapToolCamera Instance
    {
        get { return instance; }
    }

	
	Vector3 m_moveDragOrigin;
	Vector3 m_rotDragOrigin;

	float m_fovSpeed = 1f;

	public Camera m_mainCamera;
	public GameObject m_cameraNode;


	public override void Awake()
    {
		base.Awake();

		instance = this;
    }
	  
/// <summary>
/// If the ray from the current UI camera through the cursor hits any collider, zoom, pan and
/// rotation are all skipped for that frame, so dragging over widgets or placed objects leaves the
/// camera still.
/// </summary>
public void Update()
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

		ProcessZoom();
		ProcessMove();
		ProcessRot();
	}

	void ProcessRot()
    {
        if (Input.GetMouseButtonDown(1))
        {
			m_rotDragOrigin = Input.mousePosition;
			return;
        }

		if(!Input.GetMouseButton(1))
		{
			return;
		}

		// The mouse delta since the last frame is converted to viewport units and scaled by 150,
		// so dragging across a full screen width turns the rig 150 degrees. The origin is reset
		// afterwards so each frame applies only its own motion.
		Vector3 pos = m_mainCamera.ScreenToViewportPoint(Input.mousePosition - m_rotDragOrigin);

		transform.Rotate(0, pos.x * 150, 0);
		m_cameraNode.transform.Rotate(-pos.y * 150, 0, 0);

		m_rotDragOrigin = Input.mousePosition;
	}
	void ProcessMove()
    {
        if (Input.GetMouseButtonDown(2))
        {
			m_moveDragOrigin = Input.mousePosition;
			return;
        }

		if(!Input.GetMouseButton(2))
		{
			return;
		}
		
		Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - m_moveDragOrigin);

		pos.x = -pos.x;
		pos.z = -pos.y;
		pos.y = 0f;
		// Screen X maps to world X and screen Y maps to world Z, both inverted so the view follows
		// the drag. Normalizing then scaling makes every panning frame move exactly 0.3 units
		// regardless of drag speed.
		pos.Normalize();

		pos *= 0.3f;
		transform.Translate(pos, Space.World);

        m_moveDragOrigin = Input.mousePosition;
	}

	void ProcessZoom()
    {   
		Vector3 pos = m_mainCamera.transform.localPosition;
        if (Input.GetAxis("Mouse ScrollWheel") < 0 )
        {
            pos.z -= m_fovSpeed;
        }
        if (Input.GetAxis("Mouse ScrollWheel") > 0 )
		{
            pos.z += m_fovSpeed;
		}
        
		m_mainCamera.transform.localPosition = pos;
	}
}
