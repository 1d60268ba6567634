using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Binary;

public class Util
{
	#region 이름 -> 인덱스

	public static int ChangeFromItemNameToItemIndex(string itemIndexName)
	{
		ItemScript script = ScriptManager.Instance.GetItemScriptByIndexName(itemIndexName);
		if (script == null)
		{
			Debug.Log(string.Format("{0} item is not found!", itemIndexName));
			return 0;
		}

		return script._itemIndex;
	}

	public static int ChangeFromUnitNameToUnitIndex(string unitIndexName)
	{
		UnitScript script = ScriptManager.Instance.GetUnitScriptByUnitIndexName(unitIndexName);
		return (script != null) ? script._unitIndex : 0;
	}

	public static int ChangeFromSkillNameToSkillIndex(string skillIndexName)
	{
		SkillScript script = ScriptManager.Instance.GetSkillScriptBySkillIndexName(skillIndexName);
		return (script != null) ? script._skillIndex : 0;
	}

	public static int ChangeFromStageNameToStageIndex(string stageIndexName)
	{
		StageScript script = ScriptManager.Instance.GetStageScriptByIndexName(stageIndexName);
		if (script == null)
		{
			Debug.Log(string.Format("{0} stage is not found!", stageIndexName));
			return 0;
		}

		return script._stageIndex;
	}

	public static int ChangeFromQuestNameToQuestIndex(string questIndexName)
	{
		QuestScript script = ScriptManager.Instance.GetQuestScriptByIndexName(questIndexName);
		if (script == null)
		{
			Debug.Log(string.Format("{0} quest is not found!", questIndexName));
			return 0;
		}

		return script._questIndex;
	}

	// 유닛 타입과 같은 이름의 스킬 타입 (Defender -> DefenderSkill).
	public static SkillType ChangeFromUnitTypeToSkillType(UnitType unitType)
	{
		SkillType skillType;
		if (Enum.TryParse<SkillType>(unitType + "Skill", out skillType) || Enum.TryParse<SkillType>(unitType.ToString(), out skillType))
			return skillType;

		return SkillType.None;
	}

	// 스킬 북 아이템 인덱스.
	public static int GetItemIndexBySkillIndex(int skillIndex)
	{
		foreach (ItemScript script in ScriptManager.Instance.GetItemScriptList().Values)
		{
			if (script._itemType == ItemType.SkillBook && script._skillIndex == skillIndex)
				return script._itemIndex;
		}

		return 0;
	}

	// 유닛의 영혼석 아이템 인덱스. 아이템 이름은 "유닛인덱스이름_등급", 플레이어는 "Player_등급".
	public static int GetSoulStoneIndex(int unitIndex, int grade)
	{
		UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);
		if (script == null)
			return 0;

		string unitName = (script._unitIndexName.IndexOf("Player") != -1) ? "Player" : script._unitIndexName;
		return ChangeFromItemNameToItemIndex(string.Format("{0}_{1}", unitName, grade));
	}

	public static int GetEnhanceRuneItemIndexByGrade(ItemGrade grade)
	{
		switch (grade)
		{
			case ItemGrade.Normal:
				return ChangeFromItemNameToItemIndex("EnhanceRune1");
			case ItemGrade.High:
				return ChangeFromItemNameToItemIndex("EnhanceRune2");
			default:
				return ChangeFromItemNameToItemIndex("EnhanceRune3");
		}
	}

	public static string StatusIndexToString(StatusIndex index)
	{
		return ScriptManager.Instance.GetText(index.ToString()) ?? index.ToString();
	}

	public static string StatusIndexToString(EnhanceStatusIndex index)
	{
		return ScriptManager.Instance.GetText(index.ToString()) ?? index.ToString();
	}

	public static string EventMsgToString(ActionEventMessage msg)
	{
		return ScriptManager.Instance.GetText(msg.ToString()) ?? msg.ToString();
	}

	// 유닛 타입 아이콘.
	public static string GetTypeSpriteName(UnitType type)
	{
		return string.Format("Type_{0}", type);
	}

	// 등급 이하에서 이미지가 있는 가장 높은 등급의 이미지 이름 ("유닛인덱스이름_등급").
	public static string FindEvolutionImage(UnitScript unitScript, int grade)
	{
		int imageGrade = 1;
		for (int i = Mathf.Min(grade, unitScript._haveImage.Length); i > 0; --i)
		{
			if (unitScript._haveImage[i - 1])
			{
				imageGrade = i;
				break;
			}
		}

		return string.Format("{0}_{1}", unitScript._unitIndexName, imageGrade);
	}

	#endregion

	#region 저장 (PlayerPrefs 에 BinaryFormatter 결과를 Base64 로 저장, 키는 그대로)

	public static void SaveBinaryFormat(string key, object saveData)
	{
		BinaryFormatter formatter = new BinaryFormatter();
		using (MemoryStream stream = new MemoryStream())
		{
			formatter.Serialize(stream, saveData);
			PlayerPrefs.SetString(key, Convert.ToBase64String(stream.ToArray()));
		}
		PlayerPrefs.Save();
	}

	public static object LoadBinaryFormat(string key)
	{
		if (!PlayerPrefs.HasKey(key))
			return null;

		string data = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(data))
			return null;

		return ByteToObject(Convert.FromBase64String(data));
	}

	public static void DeleteBinaryFormat(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.Save();
	}

	public static bool IsBinaryFormat(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static object ByteToObject(byte[] data)
	{
		BinaryFormatter formatter = new BinaryFormatter();
		using (MemoryStream stream = new MemoryStream(data))
		{
			return formatter.Deserialize(stream);
		}
	}

	#endregion

	#region 클래스 생성

	// 클래스 이름으로 인스턴스를 만든다. 없으면 null.
	public static void CreateInstanceToString<T>(ref T instance, string className) where T : class
	{
		Type type = Type.GetType(className);
		if (type == null || !typeof(T).IsAssignableFrom(type))
		{
			Debug.Log(string.Format("{0} class is not found!", className));
			instance = null;
			return;
		}

		instance = Activator.CreateInstance(type) as T;
	}

	public static GameEndCondition CreateGameEndConditionClass(GameEndConditionType type)
	{
		GameEndCondition condition = null;
		CreateInstanceToString<GameEndCondition>(ref condition, type.ToString());
		return condition;
	}

	#endregion

	#region UI

	// 씬의 UI Root (로딩 화면의 것은 제외). 없으면 기본 구성(UI Root/Camera/Center)으로 만든다.
	public static UIRoot GetUiRoot()
	{
		GameObject rootObject = GameObject.Find("UI Root");
		if (rootObject != null && rootObject.GetComponent<UIRoot>() != null)
			return rootObject.GetComponent<UIRoot>();

		UIRoot[] list = UnityEngine.Object.FindObjectsOfType<UIRoot>();
		for (int i = 0; i < list.Length; ++i)
		{
			if (list[i].name != "LoadingUiRoot")
				return list[i];
		}

		UIRoot uiRoot = new GameObject("UI Root").AddComponent<UIRoot>();
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = uiRoot.transform;
		camera.AddComponent<Camera>().orthographic = true;	// NGUI 의 UI 카메라
		camera.AddComponent<UICamera>();
		new GameObject("Center").transform.parent = camera.transform;
		return uiRoot;
	}

	// 화면이 기준 해상도(600x1024)보다 세로로 긴가.
	public static bool IsOverResoultion()
	{
		return (float)Screen.height / (float)Screen.width >= 1.7066667f;
	}

	// 기준 해상도보다 세로가 짧은 화면에서 줄이는 비율.
	public static float GetResolutionValue()
	{
		if (IsOverResoultion())
			return 1f;

		return ((float)Screen.height / (float)Screen.width) / 1.7066667f;
	}

	public static void AddGridChild(GameObject child, UIGrid grid)
	{
		child.transform.parent = grid.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
		grid.repositionNow = true;
	}

	public static void RemoveGridChild(UIGrid grid)
	{
		Transform gridTransform = grid.transform;
		for (int i = gridTransform.childCount - 1; i >= 0; --i)
		{
			Transform child = gridTransform.GetChild(i);
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	// 드래그 패널을 처음 위치로 되돌린다.
	public static void ResetDragPanelPosition(UIPanel panel)
	{
		Vector3 pos = panel.transform.localPosition;
		pos.x += panel.clipOffset.x;
		pos.y += panel.clipOffset.y;
		panel.transform.localPosition = pos;
		panel.clipOffset = Vector2.zero;
	}

	public static Transform GetTransformByName(Transform parent, string name)
	{
		if (parent == null)
			return null;

		if (parent.name == name)
			return parent;

		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform find = GetTransformByName(parent.GetChild(i), name);
			if (find != null)
				return find;
		}

		return null;
	}

	public static void ChangeLayer(GameObject obj, int layer)
	{
		obj.layer = layer;
		for (int i = 0; i < obj.transform.childCount; ++i)
		{
			ChangeLayer(obj.transform.GetChild(i).gameObject, layer);
		}
	}

	public static Material GetMaterialByName(GameObject obj, string name)
	{
		Renderer[] list = obj.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < list.Length; ++i)
		{
			Material material = list[i].material;
			if (material != null && material.name.Replace(" (Instance)", string.Empty) == name)
				return material;
		}

		return null;
	}

	public static string ThousandComma(double value)
	{
		return value.ToString("N0", CultureInfo.InvariantCulture);
	}

	#endregion

	#region 수학

	public static int Lower(float value)
	{
		return (int)Math.Floor(value);
	}

	public static int Upper(float value)
	{
		return (int)Math.Ceiling(value);
	}

	public static float Linear(float from, float to, float time)
	{
		return from + (to - from) * time;
	}

	// 2차 베지어 곡선.
	public static Vector3 Bezier3(Vector3 start, Vector3 center, Vector3 end, float time)
	{
		float inverse = 1f - time;
		return inverse * inverse * start + 2f * inverse * time * center + time * time * end;
	}

	// from 에서 to 까지 반시계 방향 각도 (0 ~ 360). xyPlane 이 false 이면 XZ 평면.
	public static double GetDegreeBetweenTwoVectors(Vector3 from, Vector3 to, bool xyPlane = true)
	{
		double fromAngle = xyPlane ? Math.Atan2(from.y, from.x) : Math.Atan2(from.z, from.x);
		double toAngle = xyPlane ? Math.Atan2(to.y, to.x) : Math.Atan2(to.z, to.x);
		double angle = (toAngle - fromAngle) * 180.0 / Math.PI;
		if (angle < 0.0)
			angle += 360.0;

		return angle;
	}

	// min ~ max (max 포함).
	public static int GetRandomIntValue(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}

	public static float GetRandomFloatValue(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	// chance 퍼센트 확률로 성공.
	public static bool IsSuccessChance(float chance)
	{
		return UnityEngine.Random.Range(0f, 100f) < chance;
	}

	#endregion

	#region 팀

	public static bool IsPlayerTeam(TeamIndex teamIndex)
	{
		return teamIndex == TeamIndex.PLAYER || teamIndex == TeamIndex.NPC;
	}

	public static bool IsEnemyTeam(TeamIndex teamIndex)
	{
		return teamIndex == TeamIndex.ENEMY || teamIndex == TeamIndex.ENEMYNPC;
	}

	#endregion

	#region 능력치

	// 등급당 최대 레벨 (1등급 20 ~ 6등급 70).
	public static int GetMaxLevel(UnitSaveData unitData)
	{
		return unitData.grade * 10 + 10;
	}

	// 방어력에 따른 데미지 감소율(%). 레벨이 높을수록 같은 방어력의 효과가 줄어든다.
	public static float CalcDefense(float defense, int level)
	{
		if (defense <= 0f)
			return 0f;

		return defense / (defense + 100f + level * 10f) * 100f;
	}

	// 강화 룬 능력치. 방어는 수치, 그 외는 퍼센트. 등급(1~3) x (레벨 + 1) x 2 (방어) / 0.5% (그 외).
	public static float CalcEnhanceValue(ItemGrade grade, EnhanceStatusIndex status, int level)
	{
		int gradeValue = Mathf.Clamp((int)grade - (int)ItemGrade.None, 1, 3);
		if (status == EnhanceStatusIndex.PhysicalDefence || status == EnhanceStatusIndex.MagicalDefence)
			return gradeValue * (level + 1) * 2f;

		return gradeValue * (level + 1) * 0.5f;
	}

	public static EnhanceStatusIndex GetRandomEnhanceStatus()
	{
		List<EnhanceStatusIndex> list = new List<EnhanceStatusIndex>();
		foreach (EnhanceStatusIndex index in Enum.GetValues(typeof(EnhanceStatusIndex)))
		{
			if (index != EnhanceStatusIndex.None)
				list.Add(index);
		}

		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	// 유닛 능력치. 등급의 레벨 능력치(BalanceStat)에 플레이어 팀이면 장착한 강화 룬을 더한다.
	public static UnitStatus CalcStatus(Unit owner, TeamIndex teamIndex, int unitIndex, int level, int grade)
	{
		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);

		UnitStatusData statusData = new UnitStatusData();
		UnitLevelData levelData = ScriptManager.Instance.GetLevelData(unitIndex, grade);
		UnitStatusData baseData = (levelData != null) ? levelData.GetLevelData(level) : null;
		if (baseData != null)
		{
			for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; i++)
			{
				statusData.SetStatValue(i, baseData.GetStatValue(i));
			}
		}

		// 장비 등에 따른 변화.
		if (teamIndex == TeamIndex.PLAYER && baseData != null && UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex) != null)
		{
			EquipData equipData = UserInfo.Instance.teamData.LoadEquipData(unitIndex);
			for (int i = 0; equipData != null && i < equipData._equipData.Length; ++i)
			{
				EnhanceRuneSaveData rune = equipData._equipData[i];
				if (rune == null)
					continue;

				AddEnhanceStatus(statusData, baseData, rune._itemGrade, rune._mainStatus);
				AddEnhanceStatus(statusData, baseData, rune._itemGrade, rune._supportStatus);
			}
		}

		UnitStatus unitStatus = new UnitStatus();
		unitStatus.Init(owner, teamIndex, unitScript, level, grade, statusData);
		return unitStatus;
	}

	static void AddEnhanceStatus(UnitStatusData statusData, UnitStatusData baseData, ItemGrade grade, EnhanceRuneStatusData[] list)
	{
		for (int i = 0; i < list.Length; ++i)
		{
			StatusIndex index;
			if (list[i] == null || !Enum.TryParse<StatusIndex>(list[i]._status.ToString(), out index))
				continue;

			if (index < StatusIndex.MaxHealthPoint || index >= StatusIndex.Max)
				continue;

			float value = CalcEnhanceValue(grade, list[i]._status, list[i]._level);
			if (list[i]._status == EnhanceStatusIndex.PhysicalDefence || list[i]._status == EnhanceStatusIndex.MagicalDefence)
				statusData.SetStatValue(index, statusData.GetStatValue(index) + value);
			else
				statusData.SetStatValue(index, statusData.GetStatValue(index) + baseData.GetStatValue(index) * value * 0.01f);
		}
	}

	#endregion
}
