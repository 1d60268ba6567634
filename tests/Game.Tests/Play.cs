// Drives the game as its player does: a save folder of its own, the engine started afresh, the player's own start and commands.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	public readonly string SaveDir;
	readonly bool m_ownDir;

	// scene: a tool scene to open once the managers stand, as `dotnet run --project player -- SCENE` does.
	public Play(string scene = null, string saveDir = null)
	{
		m_ownDir = saveDir == null;
		SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(SaveDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", SaveDir);
		Engine.Reset();
		if (m_ownDir)
		{
			// installed yesterday: the timers (action points, shop refresh, suppression) have run their full periods
			// at any time of day, as they have on the install day only from two in the morning
			Util.SaveBinaryFormat("FirstInstallTime", DateTime.Today.AddDays(-1));
			Util.SaveBinaryFormat("DurationDay", 1);
		}
		Program.Start(scene);
	}

	// The same game started again on the same save folder.
	public Play Restart(string scene = null)
	{
		return new Play(scene, SaveDir);
	}

	// One player command; gives what the player prints.
	public string Do(string command)
	{
		return Program.Execute(command);
	}

	public string Screen(string path = null)
	{
		return Do(path == null ? "screen" : "screen " + path);
	}

	// The first label's text and the first button's state (on/off) shown under the path.
	public string Label(string path) { return Regex.Match(Screen(path), "\\[label \"(.*?)\"\\]").Groups[1].Value; }
	public string Button(string path) { return Regex.Match(Screen(path), "\\[button (on|off)").Groups[1].Value; }

	// A new save in the town: the first run's language chosen.
	public static Play Town()
	{
		Play p = new Play();
		p.Do("LoginScene/m_changeLanguagePanel SelectEnglish");
		Assert.Equal("TownScene", Application.loadedLevelName);
		return p;
	}

	public static InvenData Inven { get { return UserInfo.Instance.invenData; } }
	public static int Gold { get { return Inven.gold; } }
	public static int Item(string name) { return Util.ChangeFromItemNameToItemIndex(name); }
	public static int Num(string name) { return Inven.GetNumItem(Item(name)); }
	public static int Unit(string name) { return Util.ChangeFromUnitNameToUnitIndex(name); }
	public static UnitSaveData Mate(string name) { return UserInfo.Instance.teamData.GetTeamMateByUnitIndex(Unit(name)); }

	// Items by name and number: "Gold", 100, "BlackRune", 5, ...
	public static void Give(params object[] list)
	{
		for (int i = 0; i < list.Length; i += 2)
			Inven.AddItem(Item((string)list[i]), (int)list[i + 1]);
	}

	// A teammate at that max grade, grade and level.
	public static UnitSaveData Join(string name, int grade = 1, int level = 1, int maxGrade = 0)
	{
		TeamData team = UserInfo.Instance.teamData;
		int unit = Unit(name);
		team.AddTeamMate(unit, false);
		UnitSaveData data = team.GetTeamMateByUnitIndex(unit);
		while (data.maxGrade < Math.Max(grade, maxGrade))
			team.DoRebirth(unit);
		while (data.grade < grade)
			team.DoEvolution(unit);
		while (data.level < level)
			team.LevelUp(unit);
		return data;
	}

	// The active object at the path: its label's text, its button's state, whether it is there; the pop-up's text.
	public static string Text(string path) { return GameObject.Find(path).GetComponent<CustomLabel>().GetText(); }
	public static bool On(string path) { return GameObject.Find(path).GetComponent<CustomButton>().IsEnable(); }
	public static bool Shown(string path) { return GameObject.Find(path) != null; }
	public static string Popup() { return Text("NoRemoveManager/PopupInfo/m_textLabel"); }

	public void Dispose()
	{
		Engine.Reset();
		if (m_ownDir)
		{
			try { Directory.Delete(SaveDir, true); } catch (IOException) { }
		}
	}
}
