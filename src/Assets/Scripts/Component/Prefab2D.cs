using UnityEngine;

// 2D 에서만 사용하는 GUI 들은 이 컴포넌트를 기본으로 사용한다.
public class Prefab2D : GuiPanel 
{
	// Default Ancor 이름은 Center이다.
	public string		m_anchorName	= "Center";

	// 초기 로컬 좌표.
	public Vector3		m_localPos;

	// z축 위치
	public float		m_deapthZ;

	/// <summary>
	/// Reparents under the anchor named m_anchorName below UI Root's Camera. The prefab's local x
	/// and y are kept, z is replaced by m_deapthZ, and rotation and scale are reset.
	/// </summary>
	public virtual void Start()
	{
		UIRoot uiRoot			= Util.GetUiRoot();

		Transform camera		= uiRoot.transform.FindChild("Camera");
		Transform Center		= Util.GetTransformByName( camera, m_anchorName );

		if( Center == null )
		{
			Debug.Log( string.Format("{0} name Ancor 를 찾을수 없습니다.", m_anchorName ) );
		}

		m_localPos				= transform.localPosition;
		m_localPos.z			= m_deapthZ;

		transform.parent		= Center.transform;
		transform.localPosition	= m_localPos;
		transform.localRotation	= Quaternion.identity;
		transform.localScale	= Vector3.one;
	}

	public virtual void Release()
	{
		// Destroys the whole GameObject, not just this component.
		MonoBehaviour.Destroy(this.gameObject);
	}
}
