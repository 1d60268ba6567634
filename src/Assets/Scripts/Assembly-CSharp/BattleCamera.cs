/*
 * Drives the battle camera rig. BattleCamera poses its nodes in Awake, then each Update runs the
 * zoom and shake helpers and glides its own position toward a target over about a third of a
 * second. Callers start a glide with SelectObject, SelectPos or GenPos, snap with SetPos, or pan
 * directly with MoveCamera, which is clamped to bounds from TileManager. CameraShaking jitters the
 * main camera's local position on alternate frames until its time runs out, and CameraZoom eases
 * the dest node's local z toward a clamped value. Both helpers are created in Awake after the
 * singleton is set, because CameraZoom reaches the rig through BattleCamera.Instance.
 */
using UnityEngine;

public class BattleCamera : FFMonoBehaviour
{
	private static BattleCamera instance = null;

	public 	Camera	m_mainCamera;
	
	public	GameObject		m_rotateCameraNode;
	public	GameObject		m_destCameraNode;
	
	CameraShaking		m_cameraShaking;
	CameraZoom			m_cameraZoom;

	Unit m_selectObject;
	Transform m_myTransform;

	/// <summary>
	/// Glide target, also overwritten by MoveCamera as its per-call pan offset.
	/// </summary>
	Vector3 m_moveCameraPos = new Vector3();
	
	/// <summary>
	/// While false, Update lerps from m_startPos to m_moveCameraPos, using m_moveLerpTime as the
	/// 0..1 progress.
	/// </summary>
	bool m_completeMove;
	float m_moveLerpTime;
	Vector3 m_startPos;

	public	float m_defaultYRotValue = 300.0f;
	public	float m_defaultRotateValue = 35.0f;
	public	float m_defaultDestValue = -13.0f;
	
	public static BattleCamera Instance { get { return instance; } }

	public override void Awake()
	{
		base.Awake();
		instance = this;
		
		m_cameraShaking = new CameraShaking();
		m_cameraShaking.Init(m_mainCamera);
	
		m_cameraZoom = new CameraZoom();
		
		m_myTransform = transform;
		
		// Default pose: the root is yawed 300 degrees, the rotate node is pitched 35 degrees, and
		// the dest node sits 13 units back along local z, which CameraZoom later eases.
		m_myTransform.localRotation = Quaternion.Euler(0, m_defaultYRotValue, 0);

		m_rotateCameraNode.transform.localRotation = Quaternion.Euler(m_defaultRotateValue,0,0);
		m_destCameraNode.transform.localPosition = new Vector3(0, 0, m_defaultDestValue);
	}
	
	public void Update()
	{
		
		m_cameraZoom.Process();
		
		m_cameraShaking.Process();
		
		
		// The camera's local rotation is reset every frame, so only its parent nodes set the view
		// direction.
		Instance.mainCamera.transform.localRotation = Quaternion.identity;
		
		if ( m_completeMove == false )
		{
			// Progress grows by 3 per second, so a glide ends after about 0.33 s; at 60 fps each
			// frame adds 0.05 and the 20th frame reaches 1.
			m_moveLerpTime += Time.deltaTime*3.0f;
			
			m_myTransform.position = Vector3.Lerp(m_startPos, m_moveCameraPos, m_moveLerpTime );
			if ( m_moveLerpTime >= 1.0f )
			{
				// Snaps exactly onto the target and stops the glide; Lerp already clamps t above
				// 1.
				m_myTransform.position = m_moveCameraPos;
				m_completeMove = true;
				
				m_moveCameraPos = Vector3.zero;
			}
			
			// Move Check.
			if ( m_selectObject )
			{
				// While the followed unit is still walking, the target moves to its current
				// position so the glide chases it.
				if ( m_selectObject.IsCurrState(UnitState.MOVE) )
				{
					m_moveCameraPos = m_selectObject.pos;
				}
			}
		}
		else
		{
			if ( m_selectObject )
			{
				if ( m_selectObject.IsCurrState(UnitState.MOVE) )
				{
					// Once the glide has finished, a walking selected unit is tracked by snapping
					// to its position each frame.
					m_myTransform.position = m_selectObject.pos;
				}
			}
		}
	}
	
	public void SetPos( Vector3 pos )
	{
		m_myTransform.position = pos;
		// Marking the move complete stops any glide that is running.
		m_completeMove = true;
	}
	
	public void SelectObject(Unit selectObject)
	{
		// A null unit leaves the current selection and glide untouched.
		if (selectObject == null)
		{
			return;
		}
		
		m_selectObject = selectObject;

		m_startPos = m_myTransform.position;
		m_moveCameraPos = m_selectObject.pos;
		
		m_completeMove = false;
		m_moveLerpTime = 0.0f;
	}
	
	public void SelectPos( Vector3 pos )
	{
		m_startPos = m_myTransform.position;
		m_moveCameraPos = pos;
		
		m_completeMove = false;
		m_moveLerpTime = 0.0f;
	}
	
	public void GenPos( Vector3 pos)
	{
		m_startPos = m_myTransform.position;
		
		// Keeps the current x, drops y to 0 and takes only z from pos; for example, a camera at
		// (5,0,2) with pos (9,1,7) gets the target (5,0,7).
		m_moveCameraPos = new Vector3(m_startPos.x, 0.0f, pos.z);
		m_completeMove = false;
		m_moveLerpTime = 0.0f;
	}
	
	public bool IsMoveComplete()
	{
		return m_completeMove;
	}
	
	public void MoveCamera( Vector3 direction )
	{
		// The input direction maps to the ground plane inverted, x to -x and y to -z; for example,
		// (2,3) moves the rig by (-2,0,-3).
		m_moveCameraPos.x = -direction.x;
		m_moveCameraPos.y = 0.0f;
		m_moveCameraPos.z = -direction.y;
		
		Vector3 newPos = m_myTransform.position;
		newPos += m_moveCameraPos;
		
		// The new position is clamped to x in 0..m_bottom*m_tileSize and z in
		// 0..m_right+m_tileSize before it is applied.
		if ( newPos.x <= 0 )
		{
			newPos.x = 0;
		}
		if ( newPos.x >= TileManager.Instance.m_bottom*TileManager.Instance.m_tileSize )
		{
			newPos.x = TileManager.Instance.m_bottom*TileManager.Instance.m_tileSize;
		}
		
		if ( newPos.z <= 0 )
		{
			newPos.z = 0;
		}
		if ( newPos.z >= (TileManager.Instance.m_right  + TileManager.Instance.m_tileSize))
		{
			newPos.z = (TileManager.Instance.m_right +TileManager.Instance.m_tileSize);
		}
		
		m_myTransform.position = newPos;
	}
	
	public void SetEffectCameraZoom(bool active, float movingFactor = 0)
	{
		m_cameraZoom.SetEffectCameraZoom( active,  movingFactor);
	}
	
	public void ResetCameraZoom()
	{
		m_cameraZoom.ResetCameraZoom();	
	}
	
	public void SetCameraShaking(int power, float time)
	{
		m_cameraShaking.SetCameraShaking(power, time);
	}
	
	public Camera mainCamera { get { return m_mainCamera; } }
	public GameObject rotateNode { get { return m_rotateCameraNode; } }
	public GameObject destNode { get { return m_destCameraNode; } }
	
	public Unit selectUnit { get { return m_selectObject; } }
	
	public float defaultYRotValue
	{
		set
		{
			m_defaultYRotValue = value;
			m_myTransform.rotation = Quaternion.Euler(0.0f, m_defaultYRotValue, 0.0f);
		}
		get
		{
			return m_defaultYRotValue;
		}
	}
}

/// <summary>
/// Init must supply the camera before Process, which is meant to run once per frame.
/// </summary>
public class CameraShaking
{
	Camera m_mainCamera = null;
	
	bool m_cameraShaking = false;
	int m_cameraShakingPower = 0;
	float m_cameraShakingTime = 0.0f;
	bool m_shakingApply = false;
	
	
	public void Init(Camera mainCamera)
	{
		m_mainCamera = mainCamera;
	}
	
	public void SetCameraShaking(int power, float time)
	{
		m_cameraShakingPower = power;
		m_cameraShakingTime = time;
		
		m_cameraShaking = true;
	}
	
	public void Process()
	{
		if (m_cameraShaking == false)
		{
			return;
		}
		
		m_cameraShakingTime -= Time.deltaTime;
		if (m_cameraShakingTime <= 0)
		{
			m_cameraShaking = false;
			// When the time runs out, the camera returns to its zero local position.
			m_mainCamera.transform.localPosition = Vector3.zero;
			return;
		}
		
		// Toggles on each processed frame: one frame offsets and the next returns to zero, so
		// offsets never add up. The first frame after a request only resets.
		m_shakingApply = !m_shakingApply;

		if ( m_shakingApply == false)
		{
			int useDir = Random.Range(0, 8);
			// Integer Range excludes the maximum, so power 3 yields 0..29, which becomes
			// 0.00..0.29 units after the divide.
			float value = Random.Range(0, (m_cameraShakingPower) * 10);
			
			value /= 100.0f;
			Vector3 curr = m_mainCamera.transform.localPosition;
			// Eight directions: four diagonals move both x and y by value, and four move a single
			// axis.
			switch (useDir)
			{
				case 0:
					{
						curr.x -= value;
						curr.y -= value;
						break;
					}
				case 1:
					{
						curr.x -= value;
						break;
					}
				case 2:
					{
						curr.x -= value;
						curr.y += value;
						break;
					}
				case 3:
					{
						curr.y -= value;
						break;
					}
				case 4:
					{
						curr.y += value;
						break;
					}
				case 5:
					{
						curr.x += value;
						curr.y += value;
						break;
					}
				case 6:
					{
						curr.x += value;
						break;
					}
				case 7:
					{
						curr.x += value;
						curr.y -= value;
						break;
					}
			}
			
			m_mainCamera.transform.localPosition = curr;
		}
		else
		{
			m_mainCamera.transform.localPosition = Vector3.zero;
		}
	}
}

/// <summary>
/// Eases the dest node's local z toward a target; it reads the node through BattleCamera.Instance,
/// so the camera must already exist.
/// </summary>
public class CameraZoom
{
	bool			m_movingEffect;
	float			m_currTime;
	Vector3	m_currPos = new Vector3();
	Vector3	m_targetPos = new Vector3();
	
	float m_lowValue = -30.0f;
	
	public void SetEffectCameraZoom(bool active, float movingFactor = 0)
	{
		m_movingEffect = true;
		// The target z is clamped to -80..-30, so -10 becomes -30 and -100 becomes -80. The ease
		// starts from the node's current local position.
		if (movingFactor <= -80.0f)
		{
			movingFactor = -80.0f;
		}
		if (movingFactor >= m_lowValue)
		{
			movingFactor = m_lowValue;
		}
		
		m_currTime = 0;
		m_currPos = BattleCamera.Instance.m_destCameraNode.transform.localPosition;
		m_targetPos = BattleCamera.Instance.m_destCameraNode.transform.localPosition;
		
		m_targetPos.z = movingFactor;
	}
	
	public void ResetCameraZoom()
	{
		// Resetting eases back to -30, the nearest allowed zoom.
		SetEffectCameraZoom(true, m_lowValue);
	}
	
	public void Process()
	{
		if (m_movingEffect == false)
		{
			return;
		}
		
		// Uses the same 3-per-second rate as the camera glide; Lerp clamps any overshoot before
		// the effect stops.
		m_currTime += Time.deltaTime * 3.0f;
		
		BattleCamera.Instance.m_destCameraNode.transform.localPosition = Vector3.Lerp(m_currPos, m_targetPos, m_currTime);
		
		if (m_currTime >= 1.0f)
		{
			m_movingEffect = false;
		}
	}
}
