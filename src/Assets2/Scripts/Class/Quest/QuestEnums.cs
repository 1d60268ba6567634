public enum QuestType
{
	None,
	MainStory,
	Story,
	Daily,
	Explain,
	Unit,
	Achive,
	// == Max
	Max
}

public enum DialogSelectIndex
{
	None,
	SelectUnitType
}

public delegate void DelegateClickQuestList(QuestList questList);
public delegate void DelegateClickAchivementList(AchivementList achivementList);
