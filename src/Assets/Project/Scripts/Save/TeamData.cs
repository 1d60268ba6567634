using UnityEngine;
using System.Collections.Generic;
using System;

public class TeamData
{
	//변수
	public Dictionary<int, UnitSaveData> m_unitList = new Dictionary<int, UnitSaveData>();	//팀메이트
	public List<int> m_playerList = new List<int>();										//플레이어 직업 유닛 인덱스

	Dictionary<int, UnitSaveData> m_playerUnitList = new Dictionary<int, UnitSaveData>();	//플레이어 직업별 유닛
	int m_playerUnitIndex;

	const int MAX_STAMINA = 60;			//90초에 1씩, 90분이면 모두 회복
	const string PRACTICE_UNIT = "Naby";	//연습 팀메이트

	//초기화
	public void FirstSettingAfterPlay()
	{
		m_unitList.Clear();
		m_playerUnitList.Clear();
		m_playerList.Clear();

		List<int> unitList = LoadUnitList();
		for (int n = unitList.Count - 1; n >= 0; --n)
		{
			UnitSaveData saveData = LoadUnitData(unitList[n]);
			if (saveData == null || m_unitList.ContainsKey(unitList[n]))
			{
				unitList.RemoveAt(n);
				continue;
			}
			m_unitList.Add(unitList[n], saveData);
		}
		SaveUnitList(unitList);

		//플레이어 직업 (Defender ~ Healer)
		for (UnitType type = UnitType.Defender; type < UnitType.SoulStone; ++type)
		{
			int unitIndex = Util.ChangeFromUnitNameToUnitIndex(string.Format("Player{0}", type));
			if (unitIndex == 0)
				continue;

			m_playerList.Add(unitIndex);
			UnitSaveData saveData = LoadUnitData(unitIndex);
			if (saveData == null)
				AddTeamMate(unitIndex, true);
			else
				m_playerUnitList.Add(unitIndex, saveData);
		}

		object data = Util.LoadBinaryFormat("PlayerUnitIndex");
		m_playerUnitIndex = (data == null) ? 0 : (int)data;
		if (!m_playerUnitList.ContainsKey(m_playerUnitIndex) && m_playerList.Count != 0)
			m_playerUnitIndex = m_playerList[0];
	}

	public void GoogleSaveData(ref System.Xml.XmlDocument doc, ref System.Xml.XmlNode rootNode)
	{
		System.Xml.XmlElement node = doc.CreateElement("Team");
		node.SetAttribute("Player", m_playerUnitIndex.ToString());
		node.SetAttribute("Lineup", LoadTeamListLineup().ToString());
		node.SetAttribute("Practice", LoadPracticeTeamMate().ToString());

		foreach (UnitSaveData saveData in m_playerUnitList.Values)
		{
			node.AppendChild(SaveUnitElement(doc, saveData, true));
		}
		List<int> unitList = LoadUnitList();
		for (int n = 0; n < unitList.Count; ++n)
		{
			node.AppendChild(SaveUnitElement(doc, LoadUnitData(unitList[n]), false));
		}

		List<int> meetList = LoadMeetUnitList();
		for (int n = 0; n < meetList.Count; ++n)
		{
			System.Xml.XmlElement meetNode = doc.CreateElement("Meet");
			meetNode.SetAttribute("Index", meetList[n].ToString());
			node.AppendChild(meetNode);
		}

		rootNode.AppendChild(node);
	}

	System.Xml.XmlElement SaveUnitElement(System.Xml.XmlDocument doc, UnitSaveData saveData, bool player)
	{
		System.Xml.XmlElement node = doc.CreateElement("Unit");
		node.SetAttribute("Index", saveData._unitIndex.ToString());
		node.SetAttribute("Player", player.ToString());
		node.SetAttribute("Level", saveData._level.ToString());
		node.SetAttribute("Exp", saveData._exp.ToString());
		node.SetAttribute("Grade", saveData._grade.ToString());
		node.SetAttribute("MaxGrade", saveData._maxGrade.ToString());
		node.SetAttribute("CurrStamina", saveData._currStamina.ToString());
		node.SetAttribute("MaxStamina", saveData._maxStamina.ToString());
		node.SetAttribute("StaminaTime", saveData._lastStaminaTime.totalSeconds.ToString());
		node.SetAttribute("CurrHp", saveData._currHp.ToString());
		node.SetAttribute("MaxHp", saveData._maxHp.ToString());
		node.SetAttribute("SelectSkillNum", saveData._selectSkillnum.ToString());
		node.SetAttribute("NumBattle", saveData._numBattle.ToString());
		node.SetAttribute("NumVictory", saveData._numVictory.ToString());
		node.SetAttribute("NumLose", saveData._numLose.ToString());
		node.SetAttribute("ConnectionPoint", saveData._connectionPoint.ToString());
		node.SetAttribute("NumCompleteArbeit", saveData._numCompleteArbeit.ToString());
		node.SetAttribute("NumGiveupArbeit", saveData._numGiveupArbeit.ToString());
		node.SetAttribute("NumEnhance", saveData._numEnhance.ToString());
		node.SetAttribute("NumLearnSkill", saveData._numLearnSkill.ToString());
		node.SetAttribute("NumStrengthenSkill", saveData._numStrengthenSkill.ToString());

		for (int i = 0; i < saveData._skillListInfo.Length; ++i)
		{
			SkillSaveData skill = saveData._skillListInfo[i];
			if (skill == null)
				continue;

			System.Xml.XmlElement skillNode = doc.CreateElement("Skill");
			skillNode.SetAttribute("Slot", skill._slotIndex.ToString());
			skillNode.SetAttribute("Index", skill._skillIndex.ToString());
			skillNode.SetAttribute("Level", skill._level.ToString());
			node.AppendChild(skillNode);
		}

		EquipData equipData = LoadEquipData(saveData._unitIndex);
		for (int i = 0; i < equipData._equipData.Length; ++i)
		{
			EnhanceRuneSaveData rune = equipData._equipData[i];
			if (rune == null)
				continue;

			System.Xml.XmlElement runeNode = doc.CreateElement("Rune");
			runeNode.SetAttribute("Array", i.ToString());
			runeNode.SetAttribute("ItemIndex", rune._itemIndex.ToString());
			runeNode.SetAttribute("ItemGrade", rune._itemGrade.ToString());
			SaveRuneStatus(doc, runeNode, "Main", rune._mainStatus);
			SaveRuneStatus(doc, runeNode, "Support", rune._supportStatus);
			node.AppendChild(runeNode);
		}

		return node;
	}

	void SaveRuneStatus(System.Xml.XmlDocument doc, System.Xml.XmlElement runeNode, string name, EnhanceRuneStatusData[] statusList)
	{
		for (int j = 0; j < statusList.Length; ++j)
		{
			if (statusList[j] == null)
				continue;

			System.Xml.XmlElement statusNode = doc.CreateElement(name);
			statusNode.SetAttribute("Array", j.ToString());
			statusNode.SetAttribute("Status", statusList[j]._status.ToString());
			statusNode.SetAttribute("Level", statusList[j]._level.ToString());
			runeNode.AppendChild(statusNode);
		}
	}

	public void GoogleLoadData(System.Xml.XmlNode rootNode)
	{
		//먼저 지우기
		List<int> unitList = LoadUnitList();
		unitList.AddRange(m_playerList);
		for (int n = 0; n < unitList.Count; ++n)
		{
			DeleteUnitData(unitList[n]);
		}
		Util.DeleteBinaryFormat("UnitList");
		Util.DeleteBinaryFormat("MeetUnitList");
		Util.DeleteBinaryFormat("PlayerUnitIndex");
		Util.DeleteBinaryFormat("TeamListLineup");
		Util.DeleteBinaryFormat("PracticeTeamMate");
		m_unitList.Clear();
		m_playerUnitList.Clear();

		System.Xml.XmlNode node = rootNode.SelectSingleNode("Team");
		if (node == null)
			return;

		foreach (System.Xml.XmlAttribute attribute in node.Attributes)
		{
			switch (attribute.Name)
			{
				case "Player":
					m_playerUnitIndex = int.Parse(attribute.Value);
					Util.SaveBinaryFormat("PlayerUnitIndex", m_playerUnitIndex);
					break;
				case "Lineup":
					SaveTeamListLineup((TeamLineupIndex)Enum.Parse(typeof(TeamLineupIndex), attribute.Value));
					break;
				case "Practice":
					if (int.Parse(attribute.Value) != 0)
						Util.SaveBinaryFormat("PracticeTeamMate", int.Parse(attribute.Value));
					break;
				default:
					Debug.LogError("No Name!!!");
					break;
			}
		}

		unitList = new List<int>();
		List<int> meetList = new List<int>();
		foreach (System.Xml.XmlNode childNode in node.ChildNodes)
		{
			switch (childNode.Name)
			{
				case "Unit":
					{
						bool player;
						UnitSaveData saveData = LoadUnitElement(childNode, out player);

						//값 복원
						SaveUnitData(saveData);
						if (player)
						{
							m_playerUnitList[saveData._unitIndex] = saveData;
						}
						else
						{
							m_unitList[saveData._unitIndex] = saveData;
							unitList.Add(saveData._unitIndex);
						}
					}
					break;
				case "Meet":
					meetList.Add(int.Parse(childNode.Attributes["Index"].Value));
					break;
			}
		}

		SaveUnitList(unitList);
		Util.SaveBinaryFormat("MeetUnitList", meetList);
	}

	UnitSaveData LoadUnitElement(System.Xml.XmlNode node, out bool player)
	{
		UnitSaveData saveData = new UnitSaveData();
		player = false;

		foreach (System.Xml.XmlAttribute attribute in node.Attributes)
		{
			int value = 0;
			if (attribute.Name != "Player")
				value = int.Parse(attribute.Value);

			switch (attribute.Name)
			{
				case "Index": saveData._unitIndex = value; break;
				case "Player": player = bool.Parse(attribute.Value); break;
				case "Level": saveData._level = value; break;
				case "Exp": saveData._exp = value; break;
				case "Grade": saveData._grade = value; break;
				case "MaxGrade": saveData._maxGrade = value; break;
				case "CurrStamina": saveData._currStamina = value; break;
				case "MaxStamina": saveData._maxStamina = value; break;
				case "StaminaTime": saveData._lastStaminaTime.totalSeconds = value; break;
				case "CurrHp": saveData._currHp = value; break;
				case "MaxHp": saveData._maxHp = value; break;
				case "SelectSkillNum": saveData._selectSkillnum = value; break;
				case "NumBattle": saveData._numBattle = value; break;
				case "NumVictory": saveData._numVictory = value; break;
				case "NumLose": saveData._numLose = value; break;
				case "ConnectionPoint": saveData._connectionPoint = value; break;
				case "NumCompleteArbeit": saveData._numCompleteArbeit = value; break;
				case "NumGiveupArbeit": saveData._numGiveupArbeit = value; break;
				case "NumEnhance": saveData._numEnhance = value; break;
				case "NumLearnSkill": saveData._numLearnSkill = value; break;
				case "NumStrengthenSkill": saveData._numStrengthenSkill = value; break;
				default:
					Debug.LogError("No Name!!!");
					break;
			}
		}

		UnitScript script = ScriptManager.Instance.GetUnitScript(saveData._unitIndex);
		if (script != null)
			saveData._name = script._unitIndexName;

		EquipData equipData = new EquipData();
		foreach (System.Xml.XmlNode childNode in node.ChildNodes)
		{
			switch (childNode.Name)
			{
				case "Skill":
					{
						SkillSaveData skill = new SkillSaveData();
						skill._slotIndex = (SkillSlotIndex)Enum.Parse(typeof(SkillSlotIndex), childNode.Attributes["Slot"].Value);
						skill._skillIndex = int.Parse(childNode.Attributes["Index"].Value);
						skill._level = int.Parse(childNode.Attributes["Level"].Value);
						saveData._skillListInfo[(int)skill._slotIndex] = skill;
					}
					break;
				case "Rune":
					{
						EnhanceRuneSaveData rune = new EnhanceRuneSaveData();
						rune._itemIndex = int.Parse(childNode.Attributes["ItemIndex"].Value);
						rune._itemGrade = (ItemGrade)Enum.Parse(typeof(ItemGrade), childNode.Attributes["ItemGrade"].Value);
						foreach (System.Xml.XmlNode statusNode in childNode.ChildNodes)
						{
							EnhanceRuneStatusData status = new EnhanceRuneStatusData();
							status._status = (EnhanceStatusIndex)Enum.Parse(typeof(EnhanceStatusIndex), statusNode.Attributes["Status"].Value);
							status._level = int.Parse(statusNode.Attributes["Level"].Value);
							EnhanceRuneStatusData[] statusList = (statusNode.Name == "Main") ? rune._mainStatus : rune._supportStatus;
							statusList[int.Parse(statusNode.Attributes["Array"].Value)] = status;
						}
						equipData._equipData[int.Parse(childNode.Attributes["Array"].Value)] = rune;
					}
					break;
			}
		}
		SaveEquipData(saveData._unitIndex, equipData);

		return saveData;
	}

	//세이브/로드
	public void SaveUnitList(List<int> unitList)
	{
		Util.SaveBinaryFormat("UnitList", unitList);
	}

	//팀메이트 유닛 인덱스 목록 (플레이어 제외)
	public List<int> LoadUnitList()
	{
		object data = Util.LoadBinaryFormat("UnitList");
		if (data == null)
		{
			List<int> list = new List<int>();
			SaveUnitList(list);
			return list;
		}
		return (List<int>)data;
	}

	public void SaveUnitData(UnitSaveData saveData)
	{
		Util.SaveBinaryFormat(string.Format("UnitSaveData_{0}", saveData._unitIndex), saveData);
	}

	public UnitSaveData LoadUnitData(int unitIndex)
	{
		object data = Util.LoadBinaryFormat(string.Format("UnitSaveData_{0}", unitIndex));
		if (data == null)
			return null;
		return (UnitSaveData)data;
	}

	void DeleteUnitData(int unitIndex)
	{
		Util.DeleteBinaryFormat(string.Format("UnitSaveData_{0}", unitIndex));
		Util.DeleteBinaryFormat(string.Format("EquipSaveData_{0}", unitIndex));
	}

	//장착한 룬
	public void SaveEquipData(int unitIndex, EquipData equipData)
	{
		Util.SaveBinaryFormat(string.Format("EquipSaveData_{0}", unitIndex), equipData);
	}

	public EquipData LoadEquipData(int unitIndex)
	{
		object data = Util.LoadBinaryFormat(string.Format("EquipSaveData_{0}", unitIndex));
		if (data == null)
			return new EquipData();
		return (EquipData)data;
	}

	//팀 리스트 정렬 방식
	public void SaveTeamListLineup(TeamLineupIndex index)
	{
		Util.SaveBinaryFormat("TeamListLineup", (int)index);
	}

	public TeamLineupIndex LoadTeamListLineup()
	{
		object data = Util.LoadBinaryFormat("TeamListLineup");
		if (data == null)
			return TeamLineupIndex.Name;
		return (TeamLineupIndex)(int)data;
	}

	//만난 유닛 (대화에 나온 유닛, 영입한 유닛)
	public void AddMeetUnit(int unitIndex)
	{
		List<int> list = LoadMeetUnitList();
		if (list.Contains(unitIndex))
			return;

		list.Add(unitIndex);
		Util.SaveBinaryFormat("MeetUnitList", list);
	}

	public List<int> LoadMeetUnitList()
	{
		object data = Util.LoadBinaryFormat("MeetUnitList");
		if (data == null)
			return new List<int>();
		return (List<int>)data;
	}

	//접근자
	public UnitSaveData GetTeamMateByUnitIndex(int unitIndex)
	{
		UnitSaveData saveData;
		if (m_unitList.TryGetValue(unitIndex, out saveData))
			return saveData;
		if (m_playerUnitList.TryGetValue(unitIndex, out saveData))
			return saveData;
		return null;
	}

	public UnitSaveData GetPlayerUnitSaveData()
	{
		return GetTeamMateByUnitIndex(m_playerUnitIndex);
	}

	//플레이어 직업 변경
	public void SavePlayerUnitIndex(int unitIndex)
	{
		if (GetTeamMateByUnitIndex(unitIndex) == null)
			AddTeamMate(unitIndex, true);

		m_playerUnitIndex = unitIndex;
		Util.SaveBinaryFormat("PlayerUnitIndex", unitIndex);
	}

	//팀메이트 추가 (player 면 플레이어 직업 유닛)
	public void AddTeamMate(int unitIndex, bool player)
	{
		if (GetTeamMateByUnitIndex(unitIndex) != null)
			return;

		UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);
		if (script == null)
			return;

		UnitSaveData saveData = new UnitSaveData();
		saveData._name = script._unitIndexName;
		saveData._unitIndex = unitIndex;
		saveData._level = script._startLevel;
		saveData._grade = script._startGrade;
		saveData._maxGrade = Mathf.Max(script._maxGrade, script._startGrade);
		saveData._maxStamina = MAX_STAMINA;
		saveData._currStamina = MAX_STAMINA;
		if (TimerManager.Instance != null)
			saveData._lastStaminaTime = TimerManager.Instance.totalSecond;
		SettingGradeSkill(saveData);

		if (player)
		{
			m_playerUnitList.Add(unitIndex, saveData);
			SaveUnitData(saveData);
			return;
		}

		m_unitList.Add(unitIndex, saveData);
		List<int> unitList = LoadUnitList();
		unitList.Add(unitIndex);
		SaveUnitList(unitList);

		ResetHp(saveData);
		SaveUnitData(saveData);
		AddMeetUnit(unitIndex);

		if (TimerManager.Instance != null && TimerManager.Instance.GetStaminaTimer(unitIndex) == null)
			TimerManager.Instance.AddStaminaTimer(unitIndex);

		if (FFMonoBehaviourManager.Instance != null)
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AddTeamMate, unitIndex);
	}

	void RemoveTeamMate(int unitIndex)
	{
		if (!m_unitList.Remove(unitIndex))
			return;

		List<int> unitList = LoadUnitList();
		unitList.Remove(unitIndex);
		SaveUnitList(unitList);
		DeleteUnitData(unitIndex);
		UserInfo.Instance.stageData.RemoveEntryUnit(unitIndex);
	}

	//등급의 소속 스킬(Start ~ Belong7)을 채우고 선택 스킬 슬롯 수를 맞춘다. 같은 스킬은 레벨 유지.
	void SettingGradeSkill(UnitSaveData saveData)
	{
		UnitScript script = ScriptManager.Instance.GetUnitScript(saveData._unitIndex);
		UnitGradeScript gradeScript = script._gradeScript[saveData._grade - 1];

		for (int i = (int)SkillSlotIndex.Start; i < (int)SkillSlotIndex.Select1; ++i)
		{
			int skillIndex = gradeScript._skillIndex[i];
			SkillSaveData skill = saveData._skillListInfo[i];
			if (skillIndex == 0)
			{
				saveData._skillListInfo[i] = null;
				continue;
			}
			if (skill != null && skill._skillIndex == skillIndex)
				continue;

			skill = new SkillSaveData();
			skill._slotIndex = (SkillSlotIndex)i;
			skill._skillIndex = skillIndex;
			skill._level = 1;
			saveData._skillListInfo[i] = skill;
		}

		saveData._selectSkillnum = Mathf.Min(gradeScript._numSkillSlot, (int)SkillSlotIndex.Unknown - (int)SkillSlotIndex.Select1);
	}

	//전투 밖에서의 체력을 최대로
	void ResetHp(UnitSaveData saveData)
	{
		UnitStatus unitStatus = Util.CalcStatus(null, TeamIndex.PLAYER, saveData._unitIndex, saveData._level, saveData._grade);
		saveData._maxHp = Util.Lower(unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint));
		saveData._currHp = saveData._maxHp;
	}

	//레벨, 경험치
	public void LevelUp(int unitIndex)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null || saveData._level >= Util.GetMaxLevel(saveData))
			return;

		saveData._level++;
		saveData._exp = 0;
		SaveUnitData(saveData);

		UserInfo.Instance.playerData.numLevelUpUnit++;
	}

	public void AddPlayerExp(int exp)
	{
		UnitSaveData saveData = GetPlayerUnitSaveData();
		if (saveData == null)
			return;

		saveData._exp += exp;
		while (saveData._level < Util.GetMaxLevel(saveData))
		{
			LevelExpTable levelExpTable = ScriptManager.Instance.GetLevelExpTable(saveData._level);
			if (levelExpTable == null || saveData._exp < levelExpTable._playerExp)
				break;

			saveData._exp -= levelExpTable._playerExp;
			saveData._level++;
		}
		if (saveData._level >= Util.GetMaxLevel(saveData))
			saveData._exp = 0;

		SaveUnitData(saveData);

		if (saveData._level > UserInfo.Instance.playerData.maxPlayerLevel)
			UserInfo.Instance.playerData.maxPlayerLevel = saveData._level;
	}

	//레벨업 물약: 현재 직업을 최고 플레이어 레벨까지 올린다.
	public void SetMaxPlayerLevel()
	{
		UnitSaveData saveData = GetPlayerUnitSaveData();
		if (saveData == null)
			return;

		int level = Mathf.Min(UserInfo.Instance.playerData.maxPlayerLevel, Util.GetMaxLevel(saveData));
		if (saveData._level >= level)
			return;

		saveData._level = level;
		saveData._exp = 0;
		SaveUnitData(saveData);
	}

	//진화 (등급 + 1)
	public void DoEvolution(int unitIndex)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null || saveData._grade >= saveData._maxGrade)
			return;

		saveData._grade++;
		SettingGradeSkill(saveData);
		SaveUnitData(saveData);

		UserInfo.Instance.playerData.numEvolution++;
	}

	//환생 (최대 등급 + 1). 장착한 룬은 사라진다.
	public void DoRebirth(int unitIndex)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return;

		UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);
		if (saveData._maxGrade >= script._potentialGrade)
			return;

		saveData._maxGrade++;
		SaveUnitData(saveData);
		SaveEquipData(unitIndex, new EquipData());
	}

	//스태미나
	public void UseStamina(int unitIndex, int stamina)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return;

		saveData._currStamina = Mathf.Max(0, saveData._currStamina - stamina);
		SaveUnitData(saveData);
	}

	public void AddStamina(int unitIndex, int stamina)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return;

		saveData._currStamina = Mathf.Min(saveData._maxStamina, saveData._currStamina + stamina);
		SaveUnitData(saveData);
	}

	//최대 스태미나의 percent 만큼 회복
	public void RecoveryStamina(int unitIndex, int percent)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return;

		AddStamina(unitIndex, saveData._maxStamina * percent / 100);
	}

	public void SetLastStaminaTime(int unitIndex, TimeData time)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return;

		saveData._lastStaminaTime = time;
		SaveUnitData(saveData);
	}

	public void AddLastStaminaTime(int unitIndex, TimeData time)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return;

		saveData._lastStaminaTime += time;
		SaveUnitData(saveData);
	}

	//무한 수련장 체력
	public void ResetCurrHp()
	{
		foreach (UnitSaveData saveData in m_unitList.Values)
		{
			ResetHp(saveData);
			SaveUnitData(saveData);
		}
	}

	//무한 수련장에서 지면 참가한 유닛은 쓰러진다.
	public void LoseEndlessDungeon(int[] entryList)
	{
		for (int n = 0; n < entryList.Length; ++n)
		{
			UnitSaveData saveData = GetTeamMateByUnitIndex(entryList[n]);
			if (saveData == null)
				continue;

			saveData._currHp = 0;
			SaveUnitData(saveData);
		}
	}

	//스킬
	public bool IsEnableLearnSkill(int unitIndex, int skillIndex)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return false;

		for (int i = 0; i < saveData._skillListInfo.Length; ++i)
		{
			if (saveData._skillListInfo[i] != null && saveData._skillListInfo[i]._skillIndex == skillIndex)
				return false;
		}
		return true;
	}

	public SkillSaveData LearnSkill(int unitIndex, SkillSlotIndex slotIndex, int skillIndex)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return null;

		SkillSaveData skill = new SkillSaveData();
		skill._slotIndex = slotIndex;
		skill._skillIndex = skillIndex;
		skill._level = 1;
		saveData._skillListInfo[(int)slotIndex] = skill;
		saveData._numLearnSkill++;
		SaveUnitData(saveData);

		UserInfo.Instance.playerData.numLearnSkill++;
		return skill;
	}

	public void RemoveSkill(int unitIndex, SkillSlotIndex slotIndex)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null || saveData._skillListInfo[(int)slotIndex] == null)
			return;

		saveData._skillListInfo[(int)slotIndex] = null;
		SaveUnitData(saveData);

		UserInfo.Instance.playerData.numRemoveSkill++;
	}

	public void StrengthenSkill(int unitIndex, SkillSlotIndex slotIndex)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return;

		SkillSaveData skill = saveData._skillListInfo[(int)slotIndex];
		if (skill == null)
			return;

		SkillScript skillScript = ScriptManager.Instance.GetSkillScript(skill._skillIndex);
		if (skillScript == null || skill._level >= skillScript._skillLevelData.Length)
			return;

		skill._level++;
		saveData._numStrengthenSkill++;
		SaveUnitData(saveData);

		UserInfo.Instance.playerData.numStrengthenSkill++;
	}

	//룬 장착
	public void Equip(int unitIndex, int arrayIndex, EnhanceRuneSaveData runeData)
	{
		EquipData equipData = LoadEquipData(unitIndex);
		EnhanceRuneSaveData equipRune = new EnhanceRuneSaveData();
		equipRune.Copy(runeData);
		equipData._equipData[arrayIndex] = equipRune;
		SaveEquipData(unitIndex, equipData);

		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData != null)
		{
			saveData._numEnhance++;
			SaveUnitData(saveData);
		}
		UserInfo.Instance.playerData.numEnhance++;
	}

	public void UnEquip(int unitIndex, int arrayIndex)
	{
		EquipData equipData = LoadEquipData(unitIndex);
		equipData._equipData[arrayIndex] = null;
		SaveEquipData(unitIndex, equipData);
	}

	//룬을 장착할 때 드는 영혼석 수 (이미 장착한 룬 수)
	public int GetEquipNum(int unitIndex)
	{
		EquipData equipData = LoadEquipData(unitIndex);
		int num = 0;
		for (int i = 0; i < equipData._equipData.Length; ++i)
		{
			if (equipData._equipData[i] != null)
				num++;
		}
		return num;
	}

	//전적
	public void AddVictory(int unitIndex)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return;

		saveData._numBattle++;
		saveData._numVictory++;
		SaveUnitData(saveData);
	}

	public void AddLose(int unitIndex)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return;

		saveData._numBattle++;
		saveData._numLose++;
		SaveUnitData(saveData);
	}

	//아르바이트
	public void AddCompleteArbeit(int unitIndex)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return;

		saveData._numCompleteArbeit++;
		SaveUnitData(saveData);
	}

	public void AddGiveupArbeit(int unitIndex)
	{
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		if (saveData == null)
			return;

		saveData._numGiveupArbeit++;
		SaveUnitData(saveData);
	}

	//연습 팀메이트 (퀘스트에서 잠시 합류하는 나비)
	public void AddPracticeTeamMate(int level)
	{
		int unitIndex = Util.ChangeFromUnitNameToUnitIndex(PRACTICE_UNIT);
		if (unitIndex == 0 || GetTeamMateByUnitIndex(unitIndex) != null)
			return;

		AddTeamMate(unitIndex, false);
		UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
		saveData._level = level;
		ResetHp(saveData);
		SaveUnitData(saveData);
		Util.SaveBinaryFormat("PracticeTeamMate", unitIndex);
	}

	public void RemovePracticeTeamMate()
	{
		int unitIndex = LoadPracticeTeamMate();
		if (unitIndex == 0)
			return;

		RemoveTeamMate(unitIndex);
		Util.DeleteBinaryFormat("PracticeTeamMate");
	}

	int LoadPracticeTeamMate()
	{
		object data = Util.LoadBinaryFormat("PracticeTeamMate");
		if (data == null)
			return 0;
		return (int)data;
	}

	//예전 세이브 변환 (한번만)
	List<UnitSaveData> GetAllUnitSaveData()
	{
		List<UnitSaveData> list = new List<UnitSaveData>(m_playerUnitList.Values);
		list.AddRange(m_unitList.Values);
		return list;
	}

	//예전 능력치 강화(EnhanceSkillList)는 룬으로 바뀌었다: 지운다.
	public void CheckTransEnhanceSystem()
	{
		if (Util.IsBinaryFormat("TransEnhanceSystem"))
			return;

		foreach (UnitSaveData saveData in GetAllUnitSaveData())
		{
			if (saveData._enhanceSkillList._currNum == 0 && saveData._enhanceSkillList._enhanceNum == 0)
				continue;

			saveData._enhanceSkillList = new EnhanceSkillList();
			SaveUnitData(saveData);
		}
		Util.SaveBinaryFormat("TransEnhanceSystem", true);
	}

	//예전 능력치 강화에서 턴 속도 강화를 뺀다.
	public void CheckTransTurnSpeedEnhanceSystem()
	{
		if (Util.IsBinaryFormat("TransTurnSpeedEnhance"))
			return;

		foreach (UnitSaveData saveData in GetAllUnitSaveData())
		{
			EnhanceSkillList enhanceList = saveData._enhanceSkillList;
			int num = 0;
			for (int i = 0; i < enhanceList._enhanceList.Length; ++i)
			{
				EnhanceSkill enhance = enhanceList._enhanceList[i];
				enhanceList._enhanceList[i] = null;
				if (enhance != null && enhance._index != StatusIndex.TurnSpeed)
					enhanceList._enhanceList[num++] = enhance;
			}
			if (enhanceList._currNum == num)
				continue;

			enhanceList._currNum = num;
			SaveUnitData(saveData);
		}
		Util.SaveBinaryFormat("TransTurnSpeedEnhance", true);
	}

	//장착한 룬에서 턴 속도 능력치를 뺀다.
	public void CheckTransTurnSpeedEnhance2System()
	{
		if (Util.IsBinaryFormat("TransTurnSpeedEnhance2"))
			return;

		foreach (UnitSaveData saveData in GetAllUnitSaveData())
		{
			EquipData equipData = LoadEquipData(saveData._unitIndex);
			bool changed = false;
			for (int i = 0; i < equipData._equipData.Length; ++i)
			{
				EnhanceRuneSaveData rune = equipData._equipData[i];
				if (rune == null)
					continue;

				changed |= RemoveTurnSpeedStatus(rune._mainStatus);
				changed |= RemoveTurnSpeedStatus(rune._supportStatus);
			}
			if (changed)
				SaveEquipData(saveData._unitIndex, equipData);
		}
		Util.SaveBinaryFormat("TransTurnSpeedEnhance2", true);
	}

	bool RemoveTurnSpeedStatus(EnhanceRuneStatusData[] statusList)
	{
		bool changed = false;
		for (int i = 0; i < statusList.Length; ++i)
		{
			if (statusList[i] == null || statusList[i]._status.ToString() != StatusIndex.TurnSpeed.ToString())
				continue;

			statusList[i] = null;
			changed = true;
		}
		return changed;
	}
}
