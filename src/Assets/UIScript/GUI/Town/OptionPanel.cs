/*
 * Options dialog for both town and battle. Start copies the music, sound and enemy-battle flags
 * from saved option data. Each toggle flips its flag, writes it back and calls Refresh. Refresh
 * applies the audio flags to SoundManager and labels each button with the action a press would
 * take. Opening pauses BattleScene when one exists and closing unpauses it. The end button either
 * asks to end the battle or opens a game-end panel.
 */
using UnityEngine;

public class OptionPanel : GuiPanel
{
	public CustomButton m_debugModeButton;
	
	public CustomButton m_musicOnOffButton;
	
	public CustomButton m_soundOnOffButton;
	
	public CustomButton m_enemyBattleOnOffButton;
	
	public CustomButton m_endButton;
	
	private bool m_musicOn = true;
	
	private bool m_soundOn = true;
	
	private bool m_enemyBattleOn = true;

	public void Start()
	{
		m_musicOn = UserInfo.Instance.optionData.onMusic;
		m_soundOn = UserInfo.Instance.optionData.onSound;
		// The saved value is a skip flag, so it is inverted here and inverted again on save in
		// EnemyBattleOnOff.
		m_enemyBattleOn = !UserInfo.Instance.optionData.skipEnemyBattle;
		Refresh();
		
		// The debug button is hidden at start whatever the saved state.
		m_debugModeButton.SetActive(false);
	}
	
	public void GameDebugMode()
	{
		// Game data is reset and debug mode is set before loading starts, so TownScene loads with
		// the debug data.
		UserInfo.Instance.ResetGameData();
		UserInfo.Instance.SetDebugMode();
		
		ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
		Loading.Instance.loadingScene = "TownScene";
		
		QuestManager.Instance.CheckQuest();
		
		// TimerManager may be absent; Unity's object bool test guards the call.
		if( TimerManager.Instance ) {
			TimerManager.Instance.SyncTimer();
		}
	}
	
	public void OpenPanel()
	{
		ShowPanel();
		
		if( BattleScene.Instance ) {
			BattleScene.Instance.pauseGame = true;
		}
		
		if( BattleScene.Instance ) {
			m_endButton.m_text.SetTextIndex("BattleEnd");
		}
		
		else {
			m_endButton.m_text.SetTextIndex("End");
		}
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
		
		if( BattleScene.Instance ) {
			BattleScene.Instance.pauseGame = false;
		}
	}
	
	public void GameEnd()
	{
		// ClosePanel runs first, so a battle is unpaused before the confirm panel takes over.
		ClosePanel();
		
		if( BattleScene.Instance ) {
			BattleScene.Instance.m_confirmBattleEndPanel.OpenPanel();
		}
		
		else if( ResourceManager.Instance ) {
			ResourceManager.Instance.ClonePrefab( "GameEndPanel" ).GetComponent<GameEndPanel>().OpenPanel();
		}
	}
	
	public void GameContinue()
	{
		ClosePanel();
	}
	
	public void BgmOnOff()
	{
		m_musicOn = !m_musicOn;
		UserInfo.Instance.optionData.onMusic = m_musicOn;
		
		Refresh();
	}
	
	public void SoundOnOff()
	{
		m_soundOn = !m_soundOn;
		UserInfo.Instance.optionData.onSound = m_soundOn;
		
		Refresh();
	}
	
	public void EnemyBattleOnOff()
	{
		m_enemyBattleOn = !m_enemyBattleOn;
		UserInfo.Instance.optionData.skipEnemyBattle = !m_enemyBattleOn;
		
		Refresh();
	}

	public void Refresh()
	{
		SoundManager.Instance.MusicOnOff(m_musicOn);
		
		if( m_musicOn ) {
			// Labels name the opposite state: with music on, the button shows the MusicOff text.
			m_musicOnOffButton.m_text.SetTextIndex("MusicOff");
		}
		
		else {
			m_musicOnOffButton.m_text.SetTextIndex("MusicOn");
		}
		
		SoundManager.Instance.SoundOnOff(m_soundOn);
		if( m_soundOn ) {
			m_soundOnOffButton.m_text.SetTextIndex("SoundOff");
		}
		
		else {
			m_soundOnOffButton.m_text.SetTextIndex("SoundOn");
		}
		
		if( m_enemyBattleOn ) {
			m_enemyBattleOnOffButton.m_text.SetTextIndex("EnemyBattleOff");
		}
		
		else {
			m_enemyBattleOnOffButton.m_text.SetTextIndex("EnemyBattleOn");
		}
	}
}
