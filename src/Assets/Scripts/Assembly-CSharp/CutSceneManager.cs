/*
 * Switches the main camera between cutscene and normal rendering by rewriting its culling mask and
 * hiding or showing the status bar. It collects objects moved onto the CutScene layer so they can
 * be put back on Default when the cutscene ends. After enableCutscene(false), ActiveCutScene does
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutSceneManager : FFMonoBehaviour
{	
	private static CutSceneManager instance = null;
	
	private bool m_activeCutScene;
	
	Camera m_camera;
	
	public GameObject m_statusBarPanel;
	
	List<GameObject> m_gameObjectList = new List<GameObject>();
	
	private bool m_enableCutscene = true;
	public static CutSceneManager Instance { get { return instance; } }
	
	public override void Awake()
	{
		base.Awake();
		instance = this;
	}
	
	public void Start()
	{
		// Camera.main is captured here, so ActiveCutScene relies on Start having run.
		m_camera = Camera.main;
	}
	
	public void AddCutsceneObject(GameObject cutSceneObject)
	{
		// Objects are moved and tracked only while a cutscene is active.
		if ( !IsActiveCutScene() )
		{
			return;
		}
		int layer = LayerMask.NameToLayer("CutScene");
		Util.ChangeLayer(cutSceneObject, layer);
		
		m_gameObjectList.Add(cutSceneObject);
	}
	
	public void ActiveCutScene( bool active )
	{
		if(m_enableCutscene == false)
		{
			return;
		}
			
		m_activeCutScene = active;
		if (m_activeCutScene)
		{
			m_statusBarPanel.SetActive(false);
			{
				int layer = LayerMask.NameToLayer("CutScene");
				int allRender = LayerMask.NameToLayer("AllRender");

				m_camera.cullingMask = 1 << layer;
				// Masking with 31 keeps the shift within the 0..31 layer range; the mask then
				// shows only CutScene plus AllRender.
				m_camera.cullingMask |= 1 << (allRender & 31);
			}
		}
		else
		{
			m_statusBarPanel.SetActive(true);
			{
				int layer = LayerMask.NameToLayer("Default");
				int allRender = LayerMask.NameToLayer("AllRender");
				
				m_camera.cullingMask = 1 << layer;
				m_camera.cullingMask |= 1 << (allRender & 31);
			}
			for (int i = 0; i < m_gameObjectList.Count; ++i )
			{
				// Destroyed objects compare equal to null in Unity and are skipped.
				if(m_gameObjectList[i] == null)
				{
					continue;
				}
				Util.ChangeLayer(m_gameObjectList[i], LayerMask.NameToLayer("Default"));
			}
		}
	}
	
	public void enableCutscene(bool enable)
	{
		if(!enable)
		{
			// Disabling first turns off any running cutscene while the flag still lets
			// ActiveCutScene act.
			ActiveCutScene(enable);
		}
		m_enableCutscene = enable;
	}
	
	public bool IsActiveCutScene()
	{
		return m_activeCutScene;
	}
}
