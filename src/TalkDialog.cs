/*
 * Runs a conversation box: a typewriter chat line, a speaker name, and a portrait that slides and
 * fades when the speaker changes. SetDialogInfo picks the localized text, resolves the speaker's
 * name and portrait, and starts an appear or hide transition. Update then drives, in priority
 * order, the appear effect, the hide effect or the typing. A finished hide with a new portrait
 * pending loads that portrait and starts an appear. ClickNext first completes the line, then sends
 * EndTalkDialog. EndTalk hides the portrait and blocks clicks until the next SetDialogInfo.
 */
using UnityEngine;

/// <summary>
/// Per-line data. SetDialogInfo writes m_name and m_imageName into this same object when they are
/// empty, so the caller's instance is changed.
/// </summary>
public class DialogInfo
{
	public QuestChatScript _chatScript;
	public string m_imageName;
	public string m_name;
	public string m_explain;

	public void Reset()
	{
		_chatScript = null;
		m_imageName = string.Empty;
		m_name = string.Empty;
		m_explain = string.Empty;
	}
}

public class TalkDialog : Prefab2D
{
	private static TalkDialog instance;

	public UITexture m_backImage;
	public UITexture m_characterImage;
	public UITexture m_explain;
	public CustomLabel m_nameLabel;
	public CustomLabel m_chatLabel;
	public UISprite m_explainFrame;

	private DialogInfo m_dialogInfo;
	private string m_chat;
	private float m_chatTime;
	private int m_stringIndex;
	private bool m_endDialog;
	private bool m_endTalk;
	private string m_currChat;
	/// <summary>
	/// Portrait currently shown or coming in; empty means none. Comparing it with the new line's
	/// portrait chooses between appear, hide-then-swap or no transition.
	/// </summary>
	private string m_imageName = string.Empty;

	private bool m_characterAppearEffect;
	private bool m_characterHideEffect;
	private Vector3 m_appearPos;
	private Vector3 m_hidePos;
	private Color m_currColor;
	private float m_currTime;

	public EffectSprite m_effectSprite;

	#region CreateInstance

	public override void Awake()
	{
		base.Awake();

		instance = this;

		m_currColor = m_characterImage.color;
		m_appearPos = m_characterImage.transform.localPosition;
		m_hidePos = m_appearPos;
		// The hidden position is 120 units right of the resting one, and portraits slide in from
		// there.
		m_hidePos.x += 120.0f;

		gameObject.SetActive(false);
	}

	public static TalkDialog Instance
	{
		get
		{
			return instance;
		}
	}
	#endregion

	public void Update()
	{
		// Nothing advances while a loading screen exists and has not finished.
		if( Loading.Instance )
		{
			if( !Loading.Instance.IsLoadingComplete() )
			{
				return;
			}
		}

		if (!IsCompleteAppearEffect())
		{
			return;
		}

		if (m_characterAppearEffect)
		{
			ProcessAppearCharacter();
		}
		else if (m_characterHideEffect)
		{
			ProcessHideCharacter();
		}
		else
		{
			ProcessChat();
		}
	}

	public void OpenPanel()
	{
		ShowPanel();
		m_effectSprite.Reset();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		m_currChat = string.Empty;
		m_chatLabel.SetText(string.Empty);
		m_nameLabel.SetText(string.Empty);
		m_nameLabel.SetActive(false);
		m_chatLabel.SetActive(false);
		m_characterImage.gameObject.SetActive(false);
		m_imageName = string.Empty;
	}

	#region AppearProcess

	private void ProcessAppearCharacter()
	{
		// Alpha rises 4 per second, capped at 1, so the fade ends after 0.25 s. The slide advances
		// 3 per second and takes about 0.33 s. After 0.1 s, for example, alpha is 0.4 and the
		// portrait has covered 30% of the slide, sitting 84 units right of rest.
		m_currColor.a += Time.deltaTime * 4.0f;
		if (m_currColor.a >= 1.0f)
		{
			m_currColor.a = 1.0f;
		}
		m_currTime += Time.deltaTime * 3.0f;

		m_characterImage.color = m_currColor;
		m_characterImage.transform.localPosition = Vector3.Lerp(m_hidePos, m_appearPos, m_currTime);

		if (m_currTime >= 1.0f)
		{
			m_characterImage.transform.localPosition = m_appearPos;
			m_characterAppearEffect = false;

			// The name label appears only once the portrait has arrived.
			m_nameLabel.gameObject.SetActive(true);
		}
	}

	private void ProcessHideCharacter()
	{
		m_currColor.a -= Time.deltaTime * 4.0f;
		if (m_currColor.a <= 0.0f)
		{
			m_currColor.a = 0.0f;
		}
		m_currTime += Time.deltaTime * 3.0f;

		m_characterImage.color = m_currColor;
		m_characterImage.transform.localPosition = Vector3.Lerp(m_appearPos, m_hidePos, m_currTime);

		if (m_currTime >= 1.0f)
		{
			m_characterImage.transform.localPosition = m_hidePos;
			m_characterHideEffect = false;

			if (m_dialogInfo != null)
			{
				// With no pending portrait the image is switched off. Otherwise the new texture is
				// loaded and slides back in, which is how a speaker change swaps portraits.
				if (m_dialogInfo.m_imageName == string.Empty || m_imageName == string.Empty)
				{
					m_nameLabel.gameObject.SetActive(true);
					m_characterImage.gameObject.SetActive(false);
				}
				else
				{
					m_nameLabel.gameObject.SetActive(false);
					string textureName = "Textures/Chat/" + m_dialogInfo.m_imageName;
					m_characterImage.mainTexture = Resources.Load( textureName, typeof( Texture ) ) as Texture;
					SetCharacterAppear();
				}
			}
		}
	}
	#endregion

	private void ProcessChat()
	{
		if (!IsCompleteAppearEffect())
		{
			return;
		}

		if (m_dialogInfo == null)
		{
			return;
		}

		if (m_endDialog)
		{
			return;
		}

		m_chatTime += Time.deltaTime;
		// Adds at most one character per frame and at most one per 0.05 s. The timer resets to 0,
		// so leftover time is dropped.
		if (m_chatTime >= 0.05f)
		{
			m_chatTime = 0.0f;

			m_currChat += m_chat[m_stringIndex];
			m_chatLabel.SetText(m_currChat);

			m_stringIndex ++;
			if (m_stringIndex >= m_chat.Length)
			{
				m_endDialog = true;
			}
		}
	}

	private void OnClick()
	{
		ClickNext();
	}

	public void SetDialogInfo(DialogInfo info)
	{
		m_endTalk = false;

		m_dialogInfo = info;

		// Each language falls back to the Korean line when its own text is empty.
		switch( ScriptManager.Instance.languageIndex )
		{
			case LanguageIndex.Korean:
				m_chat = m_dialogInfo._chatScript._korea;
				break;
			case LanguageIndex.English:
				if( m_dialogInfo._chatScript._english != string.Empty )
				{
					m_chat = m_dialogInfo._chatScript._english;
				}
				else
				{
					m_chat = m_dialogInfo._chatScript._korea;
				}
				break;
			case LanguageIndex.Japanese:
				if( m_dialogInfo._chatScript._japanese != string.Empty )
				{
					m_chat = m_dialogInfo._chatScript._japanese;
				}
				else
				{
					m_chat = m_dialogInfo._chatScript._korea;
				}
				break;
			case LanguageIndex.Chinese_ch:
				if( m_dialogInfo._chatScript._chinese_ch != string.Empty )
				{
					m_chat = m_dialogInfo._chatScript._chinese_ch;
				}
				else
				{
					m_chat = m_dialogInfo._chatScript._korea;
				}
				break;
			case LanguageIndex.Chinese_th:
				if( m_dialogInfo._chatScript._chinese_th != string.Empty )
				{
					m_chat = m_dialogInfo._chatScript._chinese_th;
				}
				else
				{
					m_chat = m_dialogInfo._chatScript._korea;
				}
				break;
			default:
				m_chat = m_dialogInfo._chatScript._korea;
				break;
		}

		// Replaces %p in the script with the player's name.
		m_chat = m_chat.Replace("%p", UserInfo.Instance.playerData.playerName);

		m_stringIndex = 0;
		m_currChat = string.Empty;
		m_endDialog = false;
		m_chatTime = 0.0f;

		int unitIndex = 0;
		// A Player speaker uses the saved player unit, the player's name and a Player_<grade>
		// portrait; e.g. grade 2 loads Textures/Chat/Player_2.
		if (info._chatScript._unitIndex == "Player")
		{
			unitIndex = UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex;
			m_dialogInfo.m_name = UserInfo.Instance.playerData.playerName;
			m_dialogInfo.m_imageName =  string.Format("Player_{0}", m_dialogInfo._chatScript._grade);
		}
		else
		{
			unitIndex = Util.ChangeFromUnitNameToUnitIndex(info._chatScript._unitIndex);
		}

		// Unit index 0 is skipped: the unit is not recorded as met, and no default name or
		// portrait is filled in.
		if (unitIndex != 0)
		{
			UserInfo.Instance.teamData.AddMeetUnit(unitIndex);

			UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);
			if (m_dialogInfo.m_name == string.Empty)
			{
				m_dialogInfo.m_name = unitScript._unitName;
			}
			if (m_dialogInfo.m_imageName == string.Empty)
			{
				// Portrait name is the unit's index name plus the grade, used only when none was
				// set.
				m_dialogInfo.m_imageName = string.Format("{0}_{1}", unitScript._unitIndexName, m_dialogInfo._chatScript._grade);
			}
		}

		m_nameLabel.SetActive(true);
		m_nameLabel.SetText(m_dialogInfo.m_name);
		m_nameLabel.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

		m_chatLabel.SetActive(true);
		m_chatLabel.SetText(string.Empty);

		// No portrait shown and none wanted: the image stays off. None shown yet: it appears at
		// once. A different one shown: it hides first, and ProcessHideCharacter loads the new
		// texture. Same portrait: no transition.
		if (m_imageName == string.Empty && m_dialogInfo.m_imageName == string.Empty)
		{
			m_characterImage.gameObject.SetActive(false);
		}
		else
		{
			if (m_imageName == string.Empty)
			{
				SetCharacterAppear();
				
				m_characterImage.gameObject.SetActive(true);
				string textureName = "Textures/Chat/" + m_dialogInfo.m_imageName;
				m_characterImage.mainTexture = Resources.Load( textureName, typeof( Texture ) ) as Texture;
				m_nameLabel.gameObject.SetActive(false);
			}
			else if (m_imageName != m_dialogInfo.m_imageName)
			{
				SetCharacterHide();
				m_nameLabel.gameObject.SetActive(false);
			}
			
			m_imageName = m_dialogInfo.m_imageName;
		}

		if (m_dialogInfo.m_explain != string.Empty)
		{
			m_explainFrame.gameObject.SetActive(true);
			m_explain.gameObject.SetActive(true);
			string textureName = "Textures/Chat/" + m_dialogInfo.m_explain;
			m_explain.mainTexture = Resources.Load( textureName, typeof( Texture ) ) as Texture;

			// The explain image is sized to its texture's own pixel size.
			m_explain.width = m_explain.mainTexture.width;
			m_explain.height = m_explain.mainTexture.height;			
		}
		else
		{
			m_explainFrame.gameObject.SetActive(false);
			m_explain.gameObject.SetActive(false);
		}
	}

	public void SetEffect(float time, bool whiteIn, bool whiteOut, bool blackIn, bool blackOut)
	{
		m_effectSprite.SetEffect(time, whiteIn, whiteOut, blackIn, blackOut);
		EndTalk();
	}

	public void EndTalk()
	{
		// Clearing both portrait names makes the hide started here end with the portrait switched
		// off instead of swapped.
		m_endTalk = true;
		m_characterHideEffect = true;
		m_imageName = string.Empty;

		if( m_dialogInfo != null )
		{
			m_dialogInfo.m_imageName = string.Empty;
		}

		m_chatLabel.SetText(string.Empty);
		m_nameLabel.SetText(string.Empty);
	}

	private void ClickNext()
	{
		if (m_endTalk)
		{
			return;
		}

		// Clicks are ignored while a portrait transition runs.
		if (m_characterAppearEffect || m_characterHideEffect)
		{
			return;
		}

		// The first click shows the whole line at once; the next click sends EndTalkDialog.
		if (m_endDialog)
		{
			FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.EndTalkDialog );
		}
		else
		{
			m_endDialog = true;
			m_chatLabel.SetText(m_chat);
		}
	}


	private void SetCharacterAppear()
	{
		m_characterAppearEffect = true;
		m_currTime = 0.0f;

		m_currColor.a = 0.0f;
		m_characterImage.color = m_currColor;
		m_characterImage.transform.localPosition = m_hidePos;
	}

	private void SetCharacterHide()
	{
		m_characterHideEffect = true;
		m_currTime = 0.0f;

		m_currColor.a = 1.0f;
		m_characterImage.color = m_currColor;
		m_characterImage.transform.localPosition = m_appearPos;
	}

	public void ChatSkip()
	{
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ChatSkip);
	}

	public void SetBackImaage(string imageName)
	{
		// An empty name clears the background. Any other name loads a texture from
		// Textures/BackGround/.
		if (imageName == string.Empty)
		{
			m_backImage.mainTexture = null;
		}
		else
		{
			string backName = "Textures/BackGround/" + imageName;
			m_backImage.mainTexture = Resources.Load( backName, typeof( Texture ) ) as Texture;
		}
	}
}
