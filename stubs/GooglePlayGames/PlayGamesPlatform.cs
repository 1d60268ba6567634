// Stands in for Google Play Games (PlayGamesPlatform): no Google account is reached. Sign-in succeeds for a local
// player, achievements are noted, and saved games are files in Application.persistentDataPath (GAME_DATA_DIR);
// every answer comes on a later frame.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform s_instance;

		private bool m_authenticated;
		private readonly HashSet<string> m_unlocked = new HashSet<string>();
		private readonly SavedGameClient m_savedGame;

		private PlayGamesPlatform()
		{
			m_savedGame = new SavedGameClient(this);
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new PlayGamesPlatform();
				}
				return s_instance;
			}
		}

		public SavedGameClient SavedGame
		{
			get { return m_savedGame; }
		}

		internal bool IsAuthenticated
		{
			get { return m_authenticated; }
		}

		public void Authenticate(Action<bool> callback)
		{
			PluginCallbacks.Post(() =>
			{
				m_authenticated = true;
				callback(true);
			});
		}

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			PluginCallbacks.Post(() =>
			{
				bool success = m_authenticated && !string.IsNullOrEmpty(achievementId);
				if (success && progress >= 100.0 && m_unlocked.Add(achievementId))
				{
					Debug.Log(string.Format("[Play Games] achievement unlocked: {0}", achievementId));
				}
				callback?.Invoke(success);
			});
		}
	}
}
