/*
 * Serializable record of one executing quest: its index and its complete and confirm flags, with
 * read-only accessors.
 */
using UnityEngine;
using System;

[Serializable]
public class ExcuteQuestSaveData
{
	public bool _complete;
	public bool _confirm;
	public int _questIndex;
	
	public bool complete {
		get { return _complete; }
	}

	public bool confirm {
		get { return _confirm; }
	}

	public int questIndex {
		get { return _questIndex; }
	}
}
