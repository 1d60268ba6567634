// Drives the game as its player does: a save folder of its own, the engine started afresh, the player's own start and commands.
using System;
using System.IO;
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

	public void Dispose()
	{
		Engine.Reset();
		if (m_ownDir)
		{
			try { Directory.Delete(SaveDir, true); } catch (IOException) { }
		}
	}
}
