using UnityEngine;
using System.Collections.Generic;

// 프리팹 로딩과 생성, 아틀라스, 메시지 박스.
// ClonePrefab 은 LoadPrefabFloder 로 알려준 폴더들(나중에 알려준 폴더부터)에서 이름으로 프리팹을 찾는다.
public class ResourceManager : FFMonoBehaviour
{
	private static ResourceManager instance;

	// 공용 프리팹 폴더.
	const string PREFAB_FOLDER = "Prefabs";

	private Dictionary<string, GameObject> m_prefabList = new Dictionary<string, GameObject>();
	private List<string> m_folderList = new List<string>();
	private Dictionary<string, UIAtlas> m_atlasList = new Dictionary<string, UIAtlas>();

	// 유닛별로 붙여준 모델.
	private Dictionary<Unit, GameObject> m_unitModelList = new Dictionary<Unit, GameObject>();

	public static ResourceManager Instance
	{
		get
		{
			return instance;
		}
	}

	public override void Awake()
	{
		base.Awake();
		instance = this;

		LoadPrefabFloder(PREFAB_FOLDER);
	}

	// 툴 씬에서 사용. 모든 프리팹 폴더를 읽는다.
	public void LoadAllPrefab()
	{
		LoadPrefabFloder(PREFAB_FOLDER);
		LoadPrefabFloder("Prefabs/BattlePrefab/BuffFx");
		LoadPrefabFloder("Prefabs/BattlePrefab/Fx");
		LoadPrefabFloder("Prefabs/BattlePrefab");
		LoadPrefabFloder("Prefabs/TownPrefab");
	}

	public void LoadPrefabFloder(string folderName)
	{
		m_folderList.Remove(folderName);
		m_folderList.Insert(0, folderName);

		GameObject[] list = Resources.LoadAll<GameObject>(folderName);
		for (int i = 0; i < list.Length; ++i)
		{
			m_prefabList[list[i].name] = list[i];
		}
	}

	GameObject GetPrefab(string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;

		GameObject prefab;
		if (m_prefabList.TryGetValue(name, out prefab) && prefab != null)
			return prefab;

		for (int i = 0; i < m_folderList.Count && prefab == null; ++i)
		{
			prefab = Resources.Load<GameObject>(string.Format("{0}/{1}", m_folderList[i], name));
		}

		if (prefab == null)
		{
			Debug.LogError(string.Format("{0} prefab is not found!", name));
			return null;
		}

		m_prefabList[name] = prefab;
		return prefab;
	}

	public GameObject ClonePrefab(string name)
	{
		GameObject prefab = GetPrefab(name);
		if (prefab == null)
			return null;

		GameObject obj = (GameObject)Instantiate(prefab);
		obj.name = prefab.name;
		return obj;
	}

	public GameObject ClonePrefab(string name, Vector3 position)
	{
		GameObject prefab = GetPrefab(name);
		if (prefab == null)
			return null;

		GameObject obj = (GameObject)Instantiate(prefab, position, prefab.transform.rotation);
		obj.name = prefab.name;
		return obj;
	}

	public UIAtlas GetAtlas(string name)
	{
		UIAtlas atlas;
		if (m_atlasList.TryGetValue(name, out atlas) && atlas != null)
			return atlas;

		atlas = Resources.Load<UIAtlas>(string.Format("Atlas/{0}", name));
		if (atlas == null)
		{
			Debug.LogError(string.Format("{0} atlas is not found!", name));
			return null;
		}

		m_atlasList[name] = atlas;
		return atlas;
	}

	public void OpenMessageBox(string explain)
	{
		GameObject obj = ClonePrefab("MessageBoxOK", Vector3.zero);
		MessageBoxOK messageBox = obj.GetComponent<MessageBoxOK>();
		messageBox.SetExplain(explain);
		messageBox.OpenPanel();
	}

	public void OpenMessageBoxArgumentByTextScript(string textIndex, params object[] args)
	{
		OpenMessageBox(string.Format(ScriptManager.Instance.GetText(textIndex) ?? textIndex, args));
	}

	// 응답을 기다리는 동안 띄우는 상자. 부른 쪽에서 Destroy 한다.
	public GameObject OpenWaitResponseBox()
	{
		GameObject obj = ClonePrefab("WaitResponseBox");

		UIRoot uiRoot = Util.GetUiRoot();
		Transform center = Util.GetTransformByName(uiRoot.transform, "Center");
		obj.transform.parent = (center != null) ? center : uiRoot.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		return obj;
	}

	// 유닛 모델(유닛 인덱스 이름의 프리팹)을 유닛에 붙인다. 풀에서 다시 쓰는 유닛은 이전 모델을 지운다.
	public void MappingUnit(Unit unit)
	{
		GameObject model;
		if (m_unitModelList.TryGetValue(unit, out model))
		{
			m_unitModelList.Remove(unit);
			if (model != null)
				Destroy(model);
		}

		model = ClonePrefab(unit.unitStatus._unitScript._unitIndexName);
		if (model == null)
			return;

		model.transform.parent = unit._modelTransform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		model.transform.localScale = Vector3.one;
		m_unitModelList.Add(unit, model);
	}
}
