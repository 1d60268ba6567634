using System;

// 유닛의 등급별 정보 (UnitScriptList 의 GradeData_N)
public class UnitGradeScript
{
	public int _enhanceNum;										// 룬 장착 슬롯 수
	public int _numSkillSlot;									// 선택 스킬 슬롯 수
	public int[] _skillIndex = new int[(int)SkillSlotIndex.__End];	// 슬롯별 스킬 인덱스

	public void Reset()
	{
		_enhanceNum = 0;
		_numSkillSlot = 0;
		for (int i = 0; i < _skillIndex.Length; i++)
		{
			_skillIndex[i] = 0;
		}
	}

	public void CopyData(UnitGradeScript data)
	{
		_enhanceNum = data._enhanceNum;
		_numSkillSlot = data._numSkillSlot;
		Array.Copy(data._skillIndex, _skillIndex, _skillIndex.Length);
	}
}
