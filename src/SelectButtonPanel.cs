/*
 * Shows a title, a question and up to five choice buttons described by a SelectButtonInfo, then
 * turns a press into saved game state and event messages. OpenPanel remembers the dialog's
 * selection kind, which SelectButton later uses to decide what a chosen index means. Each numbered
 * handler calls SelectButton first, so EndSelectButton is sent before that button's own
 * SelectButtonN message.
 */
using UnityEngine;

public class SelectButtonPanel : GuiPanel
{
	private static SelectButtonPanel instance;

	/// <summary>
	/// Set by OpenPanel. SelectButton uses it to decide what a pressed index changes.
	/// </summary>
	private DialogSelectIndex m_selectIndex;

	public CustomLabel m_title;
	public CustomLabel m_question;
	public CustomButton m_selectButton1;
	public CustomButton m_selectButton2;
	public CustomButton m_selectButton3;
	public CustomButton m_selectButton4;
	public CustomButton m_selectButton5;

	public static SelectButtonPanel Instance
	{
		get
		{
			return instance;
		}
	}

	public override void Awake()
	{
		base.Awake();

		instance = this;

		// The panel starts hidden until OpenPanel shows it.
		SetActive(false);
	}

	public void OpenPanel(SelectButtonInfo buttonInfo)
	{
		ShowPanel();

		m_selectIndex = buttonInfo._selectIndex;

		m_title.SetText(buttonInfo._title);
		m_question.SetText(buttonInfo._question);

		// Only an exactly empty string hides a button, so unused slots must hold string.Empty, as
		// SelectButtonInfo.Reset leaves them.
		if (buttonInfo._buttonText1 != string.Empty)
		{
			m_selectButton1.SetActive(true);
			m_selectButton1.m_text.SetText(buttonInfo._buttonText1);
		}
		else
		{
			m_selectButton1.SetActive(false);
		}
		if (buttonInfo._buttonText2 != string.Empty)
		{
			m_selectButton2.SetActive(true);
			m_selectButton2.m_text.SetText(buttonInfo._buttonText2);
		}
		else
		{
			m_selectButton2.SetActive(false);
		}
		if (buttonInfo._buttonText3 != string.Empty)
		{
			m_selectButton3.SetActive(true);
			m_selectButton3.m_text.SetText(buttonInfo._buttonText3);
		}
		else
		{
			m_selectButton3.SetActive(false);
		}
		if (buttonInfo._buttonText4 != string.Empty)
		{
			m_selectButton4.SetActive(true);
			m_selectButton4.m_text.SetText(buttonInfo._buttonText4);
		}
		else
		{
			m_selectButton4.SetActive(false);
		}
		if (buttonInfo._buttonText5 != string.Empty)
		{
			m_selectButton5.SetActive(true);
			m_selectButton5.m_text.SetText(buttonInfo._buttonText5);
		}
		else
		{
			m_selectButton5.SetActive(false);
		}
	}


	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void SelectButton1()
	{
		// SelectButton runs before the message below, so listeners get EndSelectButton first and
		// SelectButton1 after it.
		SelectButton(1);
		FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.SelectButton1 );
	}

	public void SelectButton2()
	{
		SelectButton(2);
		FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.SelectButton2 );
	}

	public void SelectButton3()
	{
		SelectButton(3);
		FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.SelectButton3 );
	}

	public void SelectButton4()
	{
		SelectButton(4);
		FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.SelectButton4 );
	}

	public void SelectButton5()
	{
		SelectButton(5);
		FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.SelectButton5 );
	}

	public void SelectButton(int index)
	{
		// During a quest replay nothing is saved, but EndSelectButton is still sent below.
		if( !QuestManager.Instance.replayQuest )
		{
			// Only SelectUnitType changes saved data. Other selection kinds just end the
			// selection.
			switch (m_selectIndex)
			{
				case DialogSelectIndex.SelectUnitType:
				{
					// Each index maps to one player class, e.g. index 3 saves the PlayerRanger
					// unit index and enables UnitType.Ranger. Any index outside 1 to 5 saves
					// nothing.
					if( index == 1 )
					{
						UserInfo.Instance.teamData.SavePlayerUnitIndex( Util.ChangeFromUnitNameToUnitIndex( "PlayerDefender" ) );
						UserInfo.Instance.playerData.SaveEnablePlayerType( UnitType.Defender );
					}
					else if( index == 2 )
					{
						UserInfo.Instance.teamData.SavePlayerUnitIndex( Util.ChangeFromUnitNameToUnitIndex( "PlayerAttacker" ) );
						UserInfo.Instance.playerData.SaveEnablePlayerType( UnitType.Attacker );
					}
					else if( index == 3 )
					{
						UserInfo.Instance.teamData.SavePlayerUnitIndex( Util.ChangeFromUnitNameToUnitIndex( "PlayerRanger" ) );
						UserInfo.Instance.playerData.SaveEnablePlayerType( UnitType.Ranger );
					}
					else if( index == 4 )
					{
						UserInfo.Instance.teamData.SavePlayerUnitIndex( Util.ChangeFromUnitNameToUnitIndex( "PlayerMagician" ) );
						UserInfo.Instance.playerData.SaveEnablePlayerType( UnitType.Magician );
					}
					else if( index == 5 )
					{
						UserInfo.Instance.teamData.SavePlayerUnitIndex( Util.ChangeFromUnitNameToUnitIndex( "PlayerHealer" ));
						UserInfo.Instance.playerData.SaveEnablePlayerType( UnitType.Healer );
					}
				}
				break;
			}
		}

		FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.EndSelectButton );
	}
}
