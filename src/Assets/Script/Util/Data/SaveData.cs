/*
 * Declares the [Serializable] records the game stores: advertising, part-time work, stage,
 * dungeon, inventory, rune, option, player, shop, unit and skill state. Most are public fields
 * named with a leading underscore, some with read-only properties over them. Fixed-size arrays are
 * created empty, so their slots stay null until filled. EnhanceRuneSaveData holds most of the
 * logic, testing, clearing and copying its rune status slots, and EventShopData can copy its three
 * values from another entry.
 */
using UnityEngine;
using System;

[Serializable]
public class AdvertisingSaveData
{
	public bool [] _recieveReward;
	
	public bool[] recieveReward {
		get { return _recieveReward; }
	}
}

[Serializable]
public class ArbeitSaveData
{
    public string _indexName;
    public int _unitIndex;
    public bool _gold;
    public int _assetPerMinute;
    public TimeData _recruitingTime;
    public TimeData _startTime;

    public string indexName {
        get { return _indexName; }
    }
    public int unitIndex {
        get { return _unitIndex; }
    }
    public bool gold {
        get { return _gold; }
    }
    public int assetPerMinute {
        get { return _assetPerMinute; }
    }
    public TimeData recruitingTime {
        get { return _recruitingTime; }
    }
    public TimeData startTime {
        get { return _startTime; }
    }

}


[Serializable]
public class CompleteStageSaveData
{
	public bool _enableRandom;
	public int _stageIndex;
	/// <summary>
	/// Five difficulty slots, each null until assigned.
	/// </summary>
	public StageDifficultSaveData [] _difficultData = new StageDifficultSaveData[5];
}

[Serializable]
public class StageDifficultSaveData
{
	public int _maxScore;
	public bool _recieveClearReward;
	
	public int _clearNum;
}

[Serializable]
public class MystDungeonSaveData
{
    public int [] _mystStageList;
    public int _currNumMyst;
    public int _maxNumMyst;
	public TimeData _lastMystSuppressionTime;
	public int _endlessTrainingIndex;
	public bool _enableEndlessTrainingReset;
}

[Serializable]
public class EventDungeonSaveData
{
    public int _stageIndex;
    public TimeData _startTime;
    public TimeData _durationTime;
}

[Serializable]
public class InvenSaveData
{
    /// <summary>
    /// Unlike most records here, these fields are private and reached through read-write
    /// properties.
    /// </summary>
    private int _num;
    private int _itemIndex;

    public int num {
        get { return _num;}
        set { _num = value; }
    }
    public int itemIndex {
        get { return _itemIndex;}
        set { _itemIndex = value; }
    }
}

[Serializable]
public class EnhanceRuneStatusData
{
    public EnhanceStatusIndex _status {get;set;}
    public int _level {get;set;}
}

[Serializable]
public class EnhanceRuneSaveData
{
    public int _itemIndex {get;set;}
    public ItemGrade _itemGrade {get;set;}
    /// <summary>
    /// Five main and five support slots, where a null slot means no status. The getters return the
    /// arrays themselves, so callers fill slots in place.
    /// </summary>
    private EnhanceRuneStatusData [] m_mainStatus = new EnhanceRuneStatusData[5];
    private EnhanceRuneStatusData [] m_supportStatus = new EnhanceRuneStatusData[5];
    public EnhanceRuneStatusData [] _mainStatus {
        get { return m_mainStatus; }
    }
    public EnhanceRuneStatusData [] _supportStatus {
        get { return m_supportStatus; }
    }

	/// <summary>
	/// A rune counts as level zero when it has no first main status, or when that status is at
	/// level 0 and the second main slot is empty. A first status at level 0 with a second status
	/// present does not count as level zero.
	/// </summary>
	public bool IsLevelZero ()
	{
		if( _mainStatus[0] == null ) {
			return true;
		}
		if( _mainStatus[0]._level == 0 &&
		    _mainStatus[1] == null ) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// True when the first main status exists with level 10 or higher, so level 12 also passes.
	/// </summary>
	public bool IsLevelTen ()
	{
		if( _mainStatus[0] == null ) {
			return false;
		}
		if( _mainStatus[0]._level < 10 ) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Composite means the first two main slots are both filled. Later slots are not checked.
	/// </summary>
	public bool IsComposite ()
	{
		if( _mainStatus[0] == null ) {
			return false;
		}
		if( _mainStatus[1] == null ) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Clears the index, the grade and every status slot, but keeps the arrays themselves.
	/// </summary>
	public void Reset ()
	{
		_itemIndex = 0;
		_itemGrade = ItemGrade.None;
		for( int i = 0; i < _mainStatus.Length; ++i ) {
			_mainStatus[i] = null;
		}
		for( int i = 0; i < m_supportStatus.Length; ++i ) {
			m_supportStatus[i] = null;
		}
	}

	/// <summary>
	/// Copies field by field into new status objects, so the two runes share no status entries.
	/// Source slots that are null or have status None are skipped, and the destination slot keeps
	/// whatever it held, so Reset must run first to get an exact copy.
	/// </summary>
	public void Copy (EnhanceRuneSaveData copyData)
	{
		_itemIndex = copyData._itemIndex;
		_itemGrade = copyData._itemGrade;
		for (int i = 0; i < _mainStatus.Length; ++i) {
			if(copyData._mainStatus[i] == null) {
				continue;
			}
			if(copyData._mainStatus[i]._status == EnhanceStatusIndex.None) {
				continue;
			}

			EnhanceRuneStatusData newData = new EnhanceRuneStatusData();
			newData._level = copyData._mainStatus[i]._level;
			newData._status = copyData._mainStatus[i]._status;
			_mainStatus[i] = newData;
		}
		
		for (int i = 0; i < m_supportStatus.Length; ++i) {
			if(copyData.m_supportStatus[i] == null) {
				continue;
			}
			if(copyData.m_supportStatus[i]._status == EnhanceStatusIndex.None) {
				continue;
			}
			
			EnhanceRuneStatusData newData = new EnhanceRuneStatusData();
			newData._level = copyData.m_supportStatus[i]._level;
			newData._status = copyData.m_supportStatus[i]._status;
			m_supportStatus[i] = newData;
		}
	}

}

[Serializable]
public class OptionSaveData
{
    public bool _onSound;
    public bool _onMusic;
    public BattleSpeed _battleSpeed;
    public bool _skipEnemyBattle;
}

[Serializable]
public class PlayerSaveData
{
    public string _name = "Player";
    /// <summary>
    /// Field initializers give these defaults only to instances created with new.
    /// </summary>
    public int _maxActionPoint = 23;
    public int _maxPlayerLevel = 3;
    public TimeData _lastActionPointTime;
    public int _numBattle;
    public int _numVictory;
    public int _numLose;
	public int _numEnhance;
	public int _numLevelUpUnit;
	public int _numCombination;
	public int _numLearnSkill;
	public int _numRemoveSkill;
	public int _numStrengthenSkill;
	public int _numCompleteQuest;
	public int _numCleanupMyst;
	public int _numEndlessTraining;
	public int _numUseEventDungeon;
	public int _numCompleteArbeit;
	public int _numGiveupArbeit;
	public int _numEvolution;
	public int _numBuyShop;
}

[Serializable]
public class ShopSaveData
{
    public int _freeShopRefreshNum;
    public int _useGoldRefresh;
    public int _useCrystalRefresh;
    public bool _enableRefresh;
    public TimeData _lastRefreshShopTime;
	/// <summary>
	/// Jagged array indexed by shop category and then by slot. ShopData creates it as 8 categories
	/// of 12 slots.
	/// </summary>
	public EventShopData[][] _eventShopList;
	
	public int freeShopRefreshNum {
		get { return _freeShopRefreshNum; }
	}
	/// <summary>
	/// useRefresh returns the gold refresh count.
	/// </summary>
	public int useRefresh {
		get { return _useGoldRefresh; }
	}
	public int useCrystalRefresh {
		get { return _useCrystalRefresh; }
	}
	public bool enableRefresh {
		get { return _enableRefresh; }
	}
	public TimeData lastRefreshShopTime {
		get { return _lastRefreshShopTime; }
	}
	public EventShopData[][] eventShopList {
		get { return _eventShopList; }
	}
}



[Serializable]
public class EventShopData
{
	public int _shopIndex;
	public int _discount;
	public int _sellNum;
	
	/// <summary>
	/// Copies the values rather than the reference, so the two entries stay independent.
	/// </summary>
	public void CopyData (EventShopData originData)
	{
		_shopIndex = originData._shopIndex;
		_discount = originData._discount;
		_sellNum = originData._sellNum;
	}
}

[Serializable]
public class UnitSaveData
{
    public string _name;
    public int _unitIndex;
    /// <summary>
    /// Level, grade, max grade and max HP start at 1 for new instances.
    /// </summary>
    public int _level = 1;
    public int _exp;
    public int _grade = 1;
    public int _maxGrade = 1;
    public int _currStamina;
    public int _maxStamina;
    public TimeData _lastStaminaTime;
    public int _currHp;
    public int _maxHp = 1;

    public int _selectSkillnum;
    public int _numBattle;
    public int _numVictory;
    public int _numLose;
    public int _connectionPoint;
    public int _numCompleteArbeit;
    public int _numEnhance;
    public TimeData _remainJoinTime;
    public int _numGiveupArbeit;
    public int _numLearnSkill;
    public int _numStrengthenSkill;
    /// <summary>
    /// Fifteen skill slots plus a nested list of ten enhancement slots, with array entries null
    /// until set.
    /// </summary>
    public SkillSaveData[] _skillListInfo = new SkillSaveData[15];
    public EnhanceSkillList _enhanceSkillList = new EnhanceSkillList();


    public string name {
        get { return _name; }
    }
    public int unitIndex {
        get { return _unitIndex; }
    }
    public int level {
        get { return _level; }
    }
    public int exp {
        get { return _exp; }
        // exp is the only settable property here; the others expose their fields read-only.
        set { _exp = value; }
    }
    public int grade {
        get { return _grade; }
    }
    public int maxGrade {
        get { return _maxGrade; }
    }
    public int currStamina {
        get { return _currStamina; }
    }
    public int maxStamina {
        get { return _maxStamina; }
    }
	public TimeData lastStaminaTime {
		get { return _lastStaminaTime; }
	}
    public int currHp {
        get { return _currHp; }
    }
    public int maxHp {
        get { return _maxHp; }
    }
    public int selectSkillNum {
        get { return _selectSkillnum; }
    }
    public EnhanceSkillList enhanceSkillList {
        get { return _enhanceSkillList; }
    }
    public SkillSaveData[] skillListInfo {
        get { return _skillListInfo; }
    }

    public int numBattle {
        get { return _numBattle; }
    }
    public int numVictory {
        get { return _numVictory; }
    }
	public int numLose {
		get { return _numLose; }
	}
	
	public int numEnhance {
		get { return _numEnhance; }
	}

	public int numCompleteArbeit {
		get { return _numCompleteArbeit; }
	}
	public int connectionPoint {
		get { return _connectionPoint; }
	}
	public TimeData remainJoinTime {
		get { return _remainJoinTime; }
	}
	
	public int numGiveupArbeit {
		get { return _numGiveupArbeit; }
	}
	public int numLearnSkill {
		get { return _numLearnSkill; }
	}
	public int numStrengthenSkill {
		get { return _numStrengthenSkill; }
	}
}

[Serializable]
public class EquipData
{
    /// <summary>
    /// Six rune slots, each null until assigned. The getter returns the array itself.
    /// </summary>
    private EnhanceRuneSaveData [] m_enhanceRuneData = new EnhanceRuneSaveData[6];
    public EnhanceRuneSaveData [] _equipData {
        get { return m_enhanceRuneData; }
    }
}

[Serializable]
public class EnhanceSkillList
{
    public EnhanceSkill[] _enhanceList = new EnhanceSkill[10];
    public int _currNum;
    public int _enhanceNum;
}

[Serializable]
public class EnhanceSkill
{
    public StatusIndex _index;
    public int _enhanceNum;
    public float _value;
}

[Serializable]
public class SkillSaveData
{
    public SkillSlotIndex _slotIndex;
    public int _skillIndex;
    public int _level;
}
