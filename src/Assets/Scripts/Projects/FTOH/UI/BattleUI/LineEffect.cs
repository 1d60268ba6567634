/*
 * Draws a curved arrow from this object's position to a target point as a Bezier line, scrolling
 * its texture each frame while shown. Show picks the attack or heal arrow texture from the skill;
 * SetStart should come before ProcessLine, because the curve begins at the current position.
 */
using UnityEngine;

public class LineEffect : FFMonoBehaviour
{
	private Texture			m_attackTex;
	private Texture 		m_healTexture;

	private	bool			m_show;
	public LineRenderer		m_lineRenderer;
	public GameObject		m_endModel;

	private	Vector2			m_lineTextureOffset	= Vector2.zero;
	
	private Vector3			m_center;								//베지어 곡선 중심	
	private int				m_numLineVertex		= 25;

	public override void Awake()
	{
		base.Awake();

		//초기화
		m_lineRenderer.SetVertexCount(m_numLineVertex);
		// The line starts hidden until Show(true) enables it.
		m_lineRenderer.enabled = false;
		m_endModel.SetActive(false);

		//라인 텍스쳐 offset 가져옴
		m_lineTextureOffset = m_lineRenderer.material.GetTextureOffset( "_MainTex" );

		//텍스쳐 가져옴
		m_attackTex		= (Texture)Resources.Load( "Textures/World/AttackArrow", typeof(Texture) );
		m_healTexture	= (Texture)Resources.Load( "Textures/World/HealArrow", typeof(Texture) );
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		//렌더러 삭제
		if(m_lineRenderer != null)
			Destroy(m_lineRenderer.gameObject);
	}

	private void Update()
	{
		//보이지 않을 때는 처리하지 않음
		if(!m_show) return;

		//텍스쳐 offset 설정
		m_lineTextureOffset.x -= Time.deltaTime * 2;
		// The offset falls by 2 per second and never wraps, so the arrow texture keeps sliding
		// along the line.
		m_lineRenderer.material.SetTextureOffset("_MainTex", m_lineTextureOffset);
	}
	
	public void SetStart(Vector3 pos)
	{
		transform.position = pos;		
	}

	//라인 좌표 설정
	public void ProcessLine(Vector3 pos)
	{
		//베지에 곡선 중심 잡아줌
		m_center = (transform.position + pos) * 0.5f;
		// The control point lies halfway between the two ends but 0.5 above the target's height,
		// which bows the curve upward.
		m_center.y = pos.y + 0.5f;

		//포지션 설정
		float t = 0;
		Vector3 position = transform.position;
		for(int i = 0; i < m_numLineVertex; i++)
		{
			// t grows before sampling, so with 25 vertices it runs from 0.04 to 1.0; vertex 0 sits
			// just past the start and the last vertex lands exactly on pos.
			t += 1f / m_numLineVertex;
			position = Util.Bezier3(transform.position, m_center, pos, t);
			m_lineRenderer.SetPosition(i, position);
		}
	}

	//화살표 표시 설정
	public void Show(bool show, SkillInfo skillInfo = null)
	{
		m_show = show;
		m_lineRenderer.enabled = show;

		if(show == true)
		{
			// With no skillInfo, the texture from the previous call is kept.
			if(skillInfo != null)
			{
				//공격 스킬
				if(skillInfo.IsTargetIsEnemy() == true)
				{
					m_lineRenderer.material.mainTexture = m_attackTex;
				}
				//회복 스킬
				else
				{
					m_lineRenderer.material.mainTexture = m_healTexture;
				}
			}
		}
	}

}
