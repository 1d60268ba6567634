/*
 * Achievement indexes, with None first and Max last as the entry count.
 */
using UnityEngine;

public enum AchiveIndex
{
	None,
	TutorialClear,
	JoinStoryTeam,
	StoryClear,
	MeetMasu,
	UnlockJob,
	// == Max
	Max
}
