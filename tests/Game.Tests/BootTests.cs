using UnityEngine;
using Xunit;

// Job 1: the game starts from LoginScene; a first run asks for a language, then Loading takes it to the town.
public class BootTests
{
	[Fact]
	public void FirstRunAsksLanguageThenTownAndSecondRunGoesStraightToTown()
	{
		using (Play first = new Play())
		{
			Assert.Equal("LoginScene", Application.loadedLevelName);
			Assert.Contains("m_englishButton", first.Screen("LoginScene/m_changeLanguagePanel"));

			first.Do("LoginScene/m_changeLanguagePanel SelectEnglish");

			Assert.Equal("TownScene", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("NoRemoveManager").GetComponent<QuestManager>());
			// the first quest of a new player asks for a class
			Assert.Contains("Choose Your Class", first.Screen("TownScene/m_selectButtonPanel"));
			Assert.Empty(Engine.Exceptions);

			using (Play second = first.Restart())
			{
				Assert.Equal("TownScene", Application.loadedLevelName);
				Assert.Null(GameObject.Find("LoginScene/m_changeLanguagePanel"));
				Assert.Equal(LanguageIndex.English, ScriptManager.Instance.languageIndex);
				Assert.Empty(Engine.Exceptions);
			}
		}
	}
}
