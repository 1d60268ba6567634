/*
 * Keeps a bar of HP, stack and shield sliders above its owner unit, projecting the unit through
 * the main camera into UI space every frame. Refresh sets visibility and flags a redraw that
 * Update applies. SetOwner must come first, because Refresh reads the owner's status.
 */
using UnityEngine;

public class StatusBar : Prefab2D
{
	private bool			m_refresh;

	private Transform		m_transform;

	public UISlider			m_hp;
	public UISlider			m_stack;
	public UISlider			m_shield;
	public UIGrid			m_grid;
	
	private Unit			m_owner;
	private Camera			m_mainCamera;
	private Camera			m_uiCamera;

	public override void Start()
	{
		base.Start();

		//UI 루트에서 가져옴
		UIRoot uiRoot = Util.GetUiRoot();
		// Expects a child named Camera under the UI root that holds the UI camera.
		Transform cameraTransform = uiRoot.transform.FindChild("Camera");
		
		//카메라 가져옴
		m_mainCamera = Camera.main;
		m_uiCamera = cameraTransform.GetComponent<Camera>();
		
		//트랜스폼 가져옴
		m_transform = transform;
		
		//초기화
		SetActive(false);
	}

	public void Update()
	{
		//오너 유닛이 없으면 처리하지 않음
		if(m_owner == null) return;
		//사망하였으면 처리하지 않음
		if(m_owner.unitStatus == null) return;		

		//오너 유닛 머리 위로 위치시킴
		Vector3 worldPos = m_owner.pos;
		worldPos.z += 0.5f;
		Vector3 viewportPos = m_mainCamera.WorldToViewportPoint(worldPos);
		// With depth set to zero, the point lands on the UI camera's plane instead of at the
		// unit's distance.
		viewportPos.z = 0;
		Vector3 uiWorldPos = m_uiCamera.ViewportToWorldPoint(viewportPos);
		m_transform.position = uiWorldPos;

		//정보 갱신
		if(m_refresh)
		{
			m_refresh = false;

			// Each slider hides when idle: HP above 0.995, zero essence, or shield below 0.005.
			// The grid then repositions so the visible bars close up.
			float hp = m_owner.unitStatus._currHpPercent;
			float shield = m_owner.unitStatus._shieldPercent;
			int unitEssence = m_owner.unitStatus._unitEssence;

			//hp
			if(hp > 0.995f)
			{
				m_hp.gameObject.SetActive(false);
			}
			else
			{
				m_hp.gameObject.SetActive(true);
				m_hp.value = hp;
			}

			//스택
			if(unitEssence == 0)
			{
				m_stack.gameObject.SetActive(false);
			}
			else
			{
				m_stack.gameObject.SetActive(true);
				// Essence fills the slider in twentieths, so 10 essence shows 0.5 and 20 shows
				// full.
				m_stack.value = (m_owner.unitStatus._unitEssence / 20f);
			}

			//쉴드
			if(shield < 0.005f)
			{
				m_shield.gameObject.SetActive(false);
			}
			else
			{
				m_shield.gameObject.SetActive(true);
				m_shield.value = shield;
			}

			//UI 갱신
			m_grid.repositionNow = true;
		}
	}

	public void Refresh()
	{
		m_refresh = true;

		float hp = m_owner.unitStatus._currHpPercent;
		float shield = m_owner.unitStatus._shieldPercent;
		int unitEssence = m_owner.unitStatus._unitEssence;
		// When all three sliders would be hidden, the whole bar is deactivated and the pending
		// redraw is dropped.
		if(hp > 0.995f && unitEssence == 0 && shield < 0.005f)
		{
			SetActive(false);
			m_refresh = false;
		}
		else
		{
			SetActive(true);
		}
	}

	public void SetOwner(Unit owner)
	{
		m_owner = owner;

		//갱신
		Refresh();
	}
}
