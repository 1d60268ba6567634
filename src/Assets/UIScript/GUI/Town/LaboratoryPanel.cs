/*
 * Hosts the laboratory's rune sub-panels and keeps one switchable sub-panel open at a time,
 * tracked in m_currPanel. Opening the laboratory shows it and switches straight to the rune-making
 * panel. Each switch method closes the current sub-panel before opening its own, and returns early
 * if that panel is already current. Closing the laboratory also closes the current sub-panel and
 * clears the tracker. The static Instance lets sub-panels reach the gain panels held here.
 */
using UnityEngine;

public class LaboratoryPanel : GuiPanel
{
	static private LaboratoryPanel instance;
	
	private GuiPanel m_currPanel;
	
	public MakeRunePanel m_makeRunePanel;
	
	public CompositeRunePanel m_compositeRunePanel;
	
	public StrengthenRunePanel m_strengthenRunePanel;
	
	public EvolutionRunePanel m_evolutionRunePanel;
	
	public GainEnhanceRunePanel m_gainEnhanceRunePanel;
	
	public Gain10EnhanceRunePanel m_gain10EnhanceRunePanel;
	
	static public LaboratoryPanel Instance
	{
		get
		{
			return instance;
		}
	}
	
	public override void Awake()
	{
		base.Awake();
		// Only the first instance to wake claims the static slot; later ones still run base.Awake
		// but leave Instance pointing at the first.
		if( instance != null ) {
			return;
		}
		
		instance = this;
	}
	
	public void OpenPanel()
	{
		ShowPanel();
		
		MakeRune();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
		
		if( m_currPanel != null ) {
			m_currPanel.ClosePanel();
		}
		// Without this reset, reopening would call MakeRune, find the make panel still marked
		// current and return early, leaving it closed.
		m_currPanel = null;
	}
	
	public void LaboratoryExit()
	{
		ClosePanel();
	}
	
	public void MakeRune()
	{
		if( m_currPanel != null ) {
			// Re-selecting the open tab does nothing, so that panel's state is not reset by a
			// close and reopen.
			if( m_currPanel == m_makeRunePanel ) {
				return;
			}
			m_currPanel.ClosePanel();
		}
		m_currPanel = m_makeRunePanel;
		
		m_makeRunePanel.OpenPanel();
	}
	
	public void CompositeRune()
	{
		if( m_currPanel != null ) {
			if( m_currPanel == m_compositeRunePanel ) {
				return;
			}
			m_currPanel.ClosePanel();
		}
		m_currPanel = m_compositeRunePanel;
		
		m_compositeRunePanel.OpenPanel();
	}
	
	public void StrengthenRune()
	{
		if( m_currPanel != null ) {
			if( m_currPanel == m_strengthenRunePanel ) {
				return;
			}
			m_currPanel.ClosePanel();
		}
		m_currPanel = m_strengthenRunePanel;
		
		m_strengthenRunePanel.OpenPanel();
	}
	
	public void EvolutionRune()
	{
		if( m_currPanel != null ) {
			if( m_currPanel == m_evolutionRunePanel ) {
				return;
			}
			m_currPanel.ClosePanel();
		}
		m_currPanel = m_evolutionRunePanel;
		
		m_evolutionRunePanel.OpenPanel();
	}
}
