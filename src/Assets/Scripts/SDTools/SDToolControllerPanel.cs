/*
 * Drives a skill-direction timeline editor. Directions (effects, sounds, events and left/right
 * hand trails) are loaded from an XML resource or added from the setting panels, kept sorted by
 * their normalized start value, and saved back to XML. Each direction pairs a cloned EventSlider
 * object holding a DirectionInfo with a DirectionBasic subclass stored in its _basic field. The
 * effect slider is the master timeline: its 0..1 value times m_endTime gives seconds. While m_play
 * is set, Update advances that slider and feeds its value to every started direction. PlayButton
 * and ResetController start, stop and rewind playback and snap the attacker and defender back to
 * their tiles.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class SDToolControllerPanel : FFMonoBehaviour {
	/// <summary>
	/// Set in Awake, so the last panel to wake is the one Instance returns.
	/// </summary>
	private static SDToolControllerPanel instance;
	/// <summary>
	/// Playback length in seconds. ProcessPlay divides by it to step the slider, and SliderChange
	/// multiplies by it to show seconds.
	/// </summary>
	public float m_endTime = 1;
	/// <summary>
	/// Kept in ascending order of each direction's GetValue by ListSort, which runs after every
	/// add. SaveDirection writes entries in this order.
	/// </summary>
	public List<DirectionInfo> m_directionList = new List<DirectionInfo>();
	/// <summary>
	/// Scratch list used only inside ListSort; it is empty between calls.
	/// </summary>
	private List<DirectionInfo> m_sortList = new List<DirectionInfo>();

	/// <summary>
	/// Seconds at the slider position, shown in m_sliderLabel; ResetController sets it back to 0.
	/// </summary>
	private float m_currTime;
	/// <summary>
	/// Master timeline whose value is the normalized playback position (0 at start, 1 at
	/// m_endTime). ProcessPlay advances it and passes it to the directions.
	/// </summary>
	public UISlider m_effectSlider;
	/// <summary>
	/// These row sliders are handed to DirectionInfo.Init as its second argument for events, left
	/// trails, right trails and sounds. Effects use m_effectSlider for both arguments.
	/// </summary>
	public UISlider m_eventSlider;
	public UISlider m_lTrailSlider;
	public UISlider m_rTrailSlider;
	public UISlider m_cameraSlider;
	public UISlider m_soundSlider;
	public UILabel m_sliderLabel;
	public UIInput m_endTimeInput;
	public CustomButton m_playButton;

	/// <summary>
	/// True while playback runs; within this class only PlayButton changes it.
	/// </summary>
	public bool m_play;

	public SDToolEffectPanel m_effectSettingPanel;
	public SDToolSoundPanel m_soundSettingPanel;
	public SDToolEventPanel m_eventSettingPanel;

	public static SDToolControllerPanel Instance { get { return instance; } }
	public override void Awake() {
		base.Awake();
		instance = this;

		// Hooks press events on the timeline thumb to OnPressThumb. Because this runs in Awake,
		// m_effectSlider must already be assigned.
		UIEventListener.Get(m_effectSlider.thumb.gameObject).onPress += OnPressThumb; 
	}

	public void Update() {
		// Every frame, advances playback when m_play is set.
		ProcessPlay();
	}
	/// <summary>
	/// Loads the named TextAsset from Resources/GameData/Skill/SkillDirection and replaces the
	/// whole timeline with its contents. If the resource is missing, it only writes a log and the
	/// current directions stay. Each ROOT child element is dispatched by name, and unknown elements
	/// are logged and skipped. The Add helpers sort after every insert, so the final order does not
	/// depend on document order.
	/// </summary>
	public void ParserDirection(string fileName) {
		string filePath = "GameData/Skill/SkillDirection/"+fileName;
		TextAsset br = Resources.Load(filePath) as TextAsset;
		if (br == null) {
			Debug.Log(string.Format("{0}.xml file is null!!", filePath));
			return;
		}

		//모든 이펙트 지우기
		for(int i =0;i<m_directionList.Count;++i) {
			m_directionList[i]._basic.Release();
			Destroy(m_directionList[i].gameObject);
		}
		m_directionList.Clear();

		XmlDocument itemDoc = new XmlDocument();
		itemDoc.LoadXml(br.text);

		XmlNode root = itemDoc.SelectSingleNode("ROOT");
		for(int i = 0;i< root.ChildNodes.Count; i++) {
			XmlNode node = root.ChildNodes[i];
			switch(node.Name) {
			case "Info":
				ParseInfo(node);
				break;
			case "Effect":
				ParseEffect(node);
				break;
			case "Sound":
				ParseSound(node);
				break;
			case "Event":
				ParseEvent(node);
				break;
			case "LTrail":
				ParseLTrail(node);
				break;
			case "RTrail":
				ParseRTrail(node);
				break;
			default:
				Debug.Log(string.Format("알수없는 Direction!{0}", node.Name));
				break;
			}
		}
	}

	/// <summary>
	/// An Info element without EndTime sets m_endTime to 0. The input field is updated too, so
	/// SetEndTime reads back the same number.
	/// </summary>
	void ParseInfo(XmlNode node) {
		float endTime = 0;
		
		foreach (XmlAttribute att in node.Attributes) {
			switch (att.Name) {
			case "EndTime":
				endTime = float.Parse(att.Value);
				break;
			default:
				Debug.Log(string.Format("알수 없는 attr{0}", att.Name));
				break;
			}
		}
		
		m_endTime = endTime;
		m_endTimeInput.value = string.Format("{0}", m_endTime);
	}

	/// <summary>
	/// Builds one effect direction from its attributes. A missing PosX, PosY or PosZ stays 0, and a
	/// missing Value starts the effect at 0. An AttachIndex that is not an EffectAttachIndex name
	/// makes Enum.Parse throw.
	/// </summary>
	void ParseEffect(XmlNode node) {
		float value = 0f;
		string effectName = string.Empty;
		string attackerEffect = string.Empty;
		string defenderEffect = string.Empty;
		EffectAttachIndex attachIndex = EffectAttachIndex.None;
		Vector3 effectPos = Vector3.zero;

		foreach (XmlAttribute att in node.Attributes) {
			switch (att.Name) {
			case "Value":
				value = float.Parse(att.Value);
				break;
			case "AttachIndex":
				attachIndex = (EffectAttachIndex) System.Enum.Parse(typeof(EffectAttachIndex), att.Value);
				break;
			case "EffectName":
				effectName = att.Value;
				break;
			case "AttackerEffect":
				attackerEffect = att.Value;
				break;
			case "DefenderEffect":
				defenderEffect = att.Value;
				break;
			case "PosX":
				effectPos.x = float.Parse(att.Value);
				break;
			case "PosY":
				effectPos.y = float.Parse(att.Value);
				break;
			case "PosZ":
				effectPos.z = float.Parse(att.Value);
				break;
			default:
				Debug.Log(string.Format("알수 없는 attr{0}", att.Name));
				break;
			}
		}

		// EffectName wins when present. Otherwise AttackerEffect, then DefenderEffect, supplies
		// the name, and that side becomes the attach index only if AttachIndex was not given.
		// Example: Value="0.4" DefenderEffect="Hit" gives name Hit and index Defender; adding
		// AttachIndex="Weapon" keeps Weapon.
		if(effectName == string.Empty) {
			if(attackerEffect != string.Empty) {
				effectName = attackerEffect;
				if(attachIndex == EffectAttachIndex.None) {
					attachIndex = EffectAttachIndex.Attacker;
				}
			}
			else if(defenderEffect != string.Empty) {
				effectName = defenderEffect;
				if(attachIndex == EffectAttachIndex.None) {
					attachIndex = EffectAttachIndex.Defender;
				}
			}
		}

		// SaveDirection writes EffectName and AttachIndex explicitly, so a file using
		// AttackerEffect or DefenderEffect comes back in that explicit form.
		AddEffectDirection(attachIndex, effectName, effectPos, value);
	}

	/// <summary>
	/// A missing SoundName leaves an empty name, and a missing Value places the sound at 0.
	/// </summary>
	void ParseSound(XmlNode node) {
		float value = 0;
		string soundName = string.Empty;
		
		foreach (XmlAttribute att in node.Attributes) {
			switch (att.Name) {
			case "Value":
				value = float.Parse(att.Value);
				break;
			case "SoundName":
				soundName = att.Value;
				break;
			default:
				Debug.Log(string.Format("알수 없는 attr{0}", att.Name));
				break;
			}
		}
		
		AddSoundDirection(soundName, value);
	}

	/// <summary>
	/// Either event name may be absent and is then passed on as an empty string.
	/// </summary>
	void ParseEvent(XmlNode node) {
		float value = 0;
		string attackerEvent = string.Empty;
		string defenderEvent = string.Empty;
		
		foreach (XmlAttribute att in node.Attributes) {
			switch (att.Name) {
			case "Value":
				value = float.Parse(att.Value);
				break;
			case "AttackerEvent":
				attackerEvent = att.Value;
				break;
			case "DefenderEvent":
				defenderEvent = att.Value;
				break;
			default:
				Debug.Log(string.Format("알수 없는 attr{0}", att.Name));
				break;
			}
		}
		
		AddEventDirection(attackerEvent, defenderEvent, value);
	}

	/// <summary>
	/// Reads a left-hand trail's start value and the hand transform it should take. Rotation is
	/// read as raw quaternion components with no normalization. Missing rotation components keep
	/// identity's (0,0,0,1), missing scale keeps 1 and missing position keeps 0.
	/// </summary>
	void ParseLTrail(XmlNode node) {
		float value = 0;
		Vector3 pos = Vector3.zero;
		Vector3 scale = Vector3.one;
		Quaternion rot = Quaternion.identity;
		
		foreach (XmlAttribute att in node.Attributes) {
			switch (att.Name) {
			case "Value":
				value = float.Parse(att.Value);
				break;
			case "PosX":
				pos.x = float.Parse(att.Value);
				break;
			case "PosY":
				pos.y = float.Parse(att.Value);
				break;
			case "PosZ":
				pos.z = float.Parse(att.Value);
				break;
			case "ScaleX":
				scale.x = float.Parse(att.Value);
				break;
			case "ScaleY":
				scale.y = float.Parse(att.Value);
				break;
			case "ScaleZ":
				scale.z = float.Parse(att.Value);
				break;
			case "RotX":
				rot.x = float.Parse(att.Value);
				break;
			case "RotY":
				rot.y = float.Parse(att.Value);
				break;
			case "RotZ":
				rot.z = float.Parse(att.Value);
				break;
			case "RotW":
				rot.w = float.Parse(att.Value);
				break;
			default:
				Debug.Log(string.Format("알수 없는 attr{0}", att.Name));
				break;
			}
		}

		// Temporary object that only carries the parsed transform into AddTrail. It has no parent,
		// so its local values equal its world values. Unity delays the actual destruction until
		// after the current frame's update.
		GameObject go = new GameObject();
		go.transform.localPosition = pos;
		go.transform.localScale = scale;
		go.transform.localRotation = rot;

		AddTrail(true, go, value);
		Destroy(go);
	}

	/// <summary>
	/// Same as ParseLTrail, but builds a right-hand trail by calling AddTrail with false.
	/// </summary>
	void ParseRTrail(XmlNode node) {
		float value = 0;
		Vector3 pos = Vector3.zero;
		Vector3 scale = Vector3.one;
		Quaternion rot = Quaternion.identity;
		
		foreach (XmlAttribute att in node.Attributes) {
			switch (att.Name) {
			case "Value":
				value = float.Parse(att.Value);
				break;
			case "PosX":
				pos.x = float.Parse(att.Value);
				break;
			case "PosY":
				pos.y = float.Parse(att.Value);
				break;
			case "PosZ":
				pos.z = float.Parse(att.Value);
				break;
			case "ScaleX":
				scale.x = float.Parse(att.Value);
				break;
			case "ScaleY":
				scale.y = float.Parse(att.Value);
				break;
			case "ScaleZ":
				scale.z = float.Parse(att.Value);
				break;
			case "RotX":
				rot.x = float.Parse(att.Value);
				break;
			case "RotY":
				rot.y = float.Parse(att.Value);
				break;
			case "RotZ":
				rot.z = float.Parse(att.Value);
				break;
			case "RotW":
				rot.w = float.Parse(att.Value);
				break;
			default:
				Debug.Log(string.Format("알수 없는 attr{0}", att.Name));
				break;
			}
		}
		
		GameObject go = new GameObject();
		go.transform.localPosition = pos;
		go.transform.localScale = scale;
		go.transform.localRotation = rot;

		AddTrail(false, go, value);
		Destroy(go);
	}

	/// <summary>
	/// Rewrites the named direction file from the current timeline. The file must already exist as
	/// a Resources asset, because its loaded text is the document that gets edited; a missing one
	/// is only logged. RemoveAll clears ROOT's children and attributes. One Info element and one
	/// element per direction are then appended in list order, and the result is written under
	/// Application.dataPath/Resources with .xml added.
	/// </summary>
	public void SaveDirection(string fileName) {
		string filePath = "GameData/Skill/SkillDirection/"+fileName;
		TextAsset br = Resources.Load(filePath) as TextAsset;
		if (br == null) {
			Debug.Log(string.Format("{0}.xml file is null!!", filePath));
			return;
		}
		
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(br.text);

		XmlNode root = xmldoc.SelectSingleNode("ROOT");
		root.RemoveAll();

		XmlElement infoElement = xmldoc.CreateElement("Info");
		infoElement.SetAttribute("EndTime", string.Format("{0}", m_endTime));
		root.AppendChild(infoElement);

		for(int i =0;i<m_directionList.Count;++i) {
			DirectionInfo info = m_directionList[i];

			DirectionBasic directionBasic = info._basic;

			// Only the Effect, Event, LTrail, RTrail and Sound indices produce an element; an
			// entry with any other index writes nothing.
			switch(directionBasic.GetDirectionIndex()) {
			case DirectionIndex.Effect:
			{
				EffectDirection ed = (EffectDirection)directionBasic;
				XmlElement element = xmldoc.CreateElement("Effect");

				element.SetAttribute("Value", string.Format("{0}", ed.GetValue()));
				// The enum is written by name, which ParseEffect reads back with Enum.Parse.
				element.SetAttribute("AttachIndex", string.Format("{0}", ed.m_attachIndex));
				element.SetAttribute("EffectName", ed.m_effectName);
				element.SetAttribute("PosX", string.Format("{0}", ed.m_effectPosObject.transform.localPosition.x));
				element.SetAttribute("PosY", string.Format("{0}", ed.m_effectPosObject.transform.localPosition.y));
				element.SetAttribute("PosZ", string.Format("{0}", ed.m_effectPosObject.transform.localPosition.z));

				root.AppendChild(element);
				break;
			}
			case DirectionIndex.Event:
			{
				EventDirection ed = (EventDirection)directionBasic;
				XmlElement element = xmldoc.CreateElement("Event");
				
				element.SetAttribute("Value", string.Format("{0}", ed.GetValue()));
				element.SetAttribute("AttackerEvent", ed.m_attackerEventName);
				element.SetAttribute("DefenderEvent", ed.m_defenderEventName);
				
				root.AppendChild(element);
				break;
			}
			case DirectionIndex.LTrail:
			{
				TrailDirection ed = (TrailDirection)directionBasic;
				XmlElement element = xmldoc.CreateElement("LTrail");
				
				element.SetAttribute("Value", string.Format("{0}", ed.GetValue()));
				// Position, scale and rotation come from the trail's m_targetObject local
				// transform, matching the attributes ParseLTrail and ParseRTrail read.
				element.SetAttribute("PosX", string.Format("{0}", ed.m_targetObject.transform.localPosition.x));
				element.SetAttribute("PosY", string.Format("{0}", ed.m_targetObject.transform.localPosition.y));
				element.SetAttribute("PosZ", string.Format("{0}", ed.m_targetObject.transform.localPosition.z));
				element.SetAttribute("ScaleX", string.Format("{0}", ed.m_targetObject.transform.localScale.x));
				element.SetAttribute("ScaleY", string.Format("{0}", ed.m_targetObject.transform.localScale.y));
				element.SetAttribute("ScaleZ", string.Format("{0}", ed.m_targetObject.transform.localScale.z));
				element.SetAttribute("RotX", string.Format("{0}", ed.m_targetObject.transform.localRotation.x));
				element.SetAttribute("RotY", string.Format("{0}", ed.m_targetObject.transform.localRotation.y));
				element.SetAttribute("RotZ", string.Format("{0}", ed.m_targetObject.transform.localRotation.z));
				element.SetAttribute("RotW", string.Format("{0}", ed.m_targetObject.transform.localRotation.w));
				
				root.AppendChild(element);
				break;
			}
			case DirectionIndex.RTrail:
			{
				TrailDirection ed = (TrailDirection)directionBasic;
				XmlElement element = xmldoc.CreateElement("RTrail");
				
				element.SetAttribute("Value", string.Format("{0}", ed.GetValue()));
				element.SetAttribute("PosX", string.Format("{0}", ed.m_targetObject.transform.localPosition.x));
				element.SetAttribute("PosY", string.Format("{0}", ed.m_targetObject.transform.localPosition.y));
				element.SetAttribute("PosZ", string.Format("{0}", ed.m_targetObject.transform.localPosition.z));
				element.SetAttribute("ScaleX", string.Format("{0}", ed.m_targetObject.transform.localScale.x));
				element.SetAttribute("ScaleY", string.Format("{0}", ed.m_targetObject.transform.localScale.y));
				element.SetAttribute("ScaleZ", string.Format("{0}", ed.m_targetObject.transform.localScale.z));
				element.SetAttribute("RotX", string.Format("{0}", ed.m_targetObject.transform.localRotation.x));
				element.SetAttribute("RotY", string.Format("{0}", ed.m_targetObject.transform.localRotation.y));
				element.SetAttribute("RotZ", string.Format("{0}", ed.m_targetObject.transform.localRotation.z));
				element.SetAttribute("RotW", string.Format("{0}", ed.m_targetObject.transform.localRotation.w));
				
				root.AppendChild(element);
				break;
			}
			case DirectionIndex.Sound:
			{
				SoundDirection ed = (SoundDirection)directionBasic;
				XmlElement element = xmldoc.CreateElement("Sound");
				
				element.SetAttribute("Value", string.Format("{0}", ed.GetValue()));
				element.SetAttribute("SoundName", ed.m_soundName);

				root.AppendChild(element);
				break;
			}
			}
		}

		xmldoc.Save(Application.dataPath + "/Resources/"+filePath+".xml");
	}

	/// <summary>
	/// Converts the normalized slider position to seconds for the label. For example, value 0.25
	/// with m_endTime 4 shows 1.00.
	/// </summary>
	public void SliderChange() {
		m_currTime = m_effectSlider.value * m_endTime;
		m_sliderLabel.text = string.Format("{0:f2}", m_currTime);
	}
	/// <summary>
	/// Reads the end time typed into the input; float.Parse throws if the text is not a number.
	/// </summary>
	public void SetEndTime() {
		m_endTime = float.Parse(m_endTimeInput.value);
	}
	#region Controller
	/// <summary>
	/// Toggles playback. It needs both attacker and defender set and at least one direction;
	/// otherwise it only logs. ResetController runs first on every press, so both starting and
	/// stopping rewind to time 0. Starting then calls DirectionStart on each entry, while stopping
	/// resets once more after the label change.
	/// </summary>
	public void PlayButton() {
		if(SDToolScene.Instance.m_attacker==null||SDToolScene.Instance.m_defender==null) {
			Debug.Log("Attacker와 Defender를 설정 하세요.");
			return;
		}
		
		if(m_directionList.Count == 0) {
			Debug.Log("Event가 하나도 없습니다.");
			return;
		}



		ResetController();


		m_play = !m_play;
		if(m_play) {
			m_playButton.m_text.SetText("Stop");
			for(int i =0;i<m_directionList.Count;++i) {
				DirectionInfo info = m_directionList[i];
				info._basic.DirectionStart();
			}
		}
		else {
			m_playButton.m_text.SetText("Play");
			ResetController();
		}
	}

	/// <summary>
	/// Directions get the slider value only once IsStart accepts it. The value then grows by
	/// deltaTime / m_endTime: with m_endTime 2 at 60 fps, each frame adds about 0.0083 and reaches
	/// 1 after 2 seconds. Processing uses the value from before this frame's step, so a position
	/// set by dragging the thumb is applied first.
	/// </summary>
	void ProcessPlay() {
		if(!m_play) {
			return;
		}

		float currValue = m_effectSlider.value;
		// Playback ends only when the slider has reached 1 and every direction reports IsEnd;
		// otherwise it keeps stepping. Calling PlayButton while m_play is true flips it to false,
		// so reaching the end stops playback and rewinds instead of looping.
		if(currValue >= 1.0f) {
			bool isEnd = true;
			for(int i =0;i<m_directionList.Count;++i) {
				DirectionInfo info = m_directionList[i];
				if(info._basic.IsEnd() == false){ 
					isEnd = false;
					break;
				}
			}

			if(isEnd) {
				ResetController();
				PlayButton();
				return;
			}
		}

		for(int i =0;i<m_directionList.Count;++i) {
			DirectionInfo info = m_directionList[i];
			if(info._basic.IsStart( currValue )) {
				info._basic.ProcessPlay( currValue );
			}
		} 
		
		currValue += Time.deltaTime * (1.0f/ m_endTime);
		m_effectSlider.value = currValue;
	}
	#endregion


	#region AddObject
		#region Effect
	/// <summary>
	/// Opens the effect setting panel, which clears its selection on show and calls
	/// AddEffectDirection once a side is picked.
	/// </summary>
	void AddEffect() {
		m_effectSettingPanel.ShowPanel(true);
	}
	void EndEffect() {
		m_effectSettingPanel.ShowPanel(false);
	}


	/// <summary>
	/// Clones the EventSlider prefab and initialises its DirectionInfo on the effect slider row. It
	/// then attaches a new EffectDirection as _basic, appends the entry and re-sorts. value is the
	/// start position on the normalized timeline, and localPos is the effect offset.
	/// </summary>
	public void AddEffectDirection(EffectAttachIndex index, string effectName, Vector3 localPos, float value) {
		GameObject go = ResourceManager.Instance.ClonePrefab("EventSlider");
		DirectionInfo info = go.GetComponent<DirectionInfo>();
		info.Init(m_effectSlider, m_effectSlider, value);
		
		EffectDirection sd = new EffectDirection();
		sd.Init(DirectionIndex.Effect, value);
		sd.SetEffectDirection(index, effectName, localPos);
		info._basic = sd;
		
		m_directionList.Add(info);
		ListSort();
	}
		#endregion

		#region Event
	void AddEvent() {
		m_eventSettingPanel.ShowPanel(true);
	}
	void EndEvent() {
		m_eventSettingPanel.ShowPanel(false);
	}

	/// <summary>
	/// Built the same way as AddEffectDirection, but placed on m_eventSlider's row with an
	/// EventDirection.
	/// </summary>
	public void AddEventDirection(string attackerEvent, string defenderEvent, float value) {
		GameObject go = ResourceManager.Instance.ClonePrefab("EventSlider");
		DirectionInfo info = go.GetComponent<DirectionInfo>();
		info.Init(m_effectSlider, m_eventSlider, value);
		
		EventDirection sd = new EventDirection();
		sd.Init(DirectionIndex.Event, value);
		sd.SetEventDirection(attackerEvent, defenderEvent);
		info._basic = sd;
		
		m_directionList.Add(info);
		ListSort();
	}
		#endregion 
		
		#region Camera
	void AddCamera() {
	}
		#endregion

		#region LTrail
	/// <summary>
	/// Adds a left-hand trail at the current slider position using the attacker's m_lHand, so an
	/// attacker must be set in SDToolScene.
	/// </summary>
	void AddLTrail() {
		AddTrail(true, SDToolScene.Instance.m_attacker.m_lHand, Instance.m_effectSlider.value);
	}
	void AddRTrail() {
		AddTrail(false, SDToolScene.Instance.m_attacker.m_rHand, Instance.m_effectSlider.value);
	}

	/// <summary>
	/// Shared by the add buttons and the XML parsers. lHand picks the row slider and the
	/// DirectionIndex (LTrail or RTrail), and targetObject goes to
	/// TrailDirection.SetTrailDirection. The entry is then appended and sorted like the other
	/// kinds.
	/// </summary>
	void AddTrail(bool lHand, GameObject targetObject, float value) {
		UISlider slider = null;
		DirectionIndex directionIndex = DirectionIndex.None;
		if(lHand) {
			slider = m_lTrailSlider;
			directionIndex = DirectionIndex.LTrail;
		}
		else {
			slider = m_rTrailSlider;
			directionIndex = DirectionIndex.RTrail;
		}
		GameObject go = ResourceManager.Instance.ClonePrefab("EventSlider");
		DirectionInfo info = go.GetComponent<DirectionInfo>();
		info.Init(m_effectSlider, slider, value);
		
		TrailDirection td = new TrailDirection();
		td.Init(directionIndex, value);
		td.SetTrailDirection(lHand, targetObject);
		info._basic = td;
		
		m_directionList.Add(info);
		ListSort();
	}
		#endregion
		#region Sound
	void AddSound() {
		m_soundSettingPanel.ShowPanel(true);
	}
	void EndSound() {
		m_soundSettingPanel.ShowPanel(false);
	}
	/// <summary>
	/// Built the same way as the other Add methods, on m_soundSlider's row with a SoundDirection.
	/// </summary>
	public void AddSoundDirection(string soundName, float value) {
		GameObject go = ResourceManager.Instance.ClonePrefab("EventSlider");
		DirectionInfo info = go.GetComponent<DirectionInfo>();
		info.Init(m_effectSlider, m_soundSlider, value);
		
		SoundDirection sd = new SoundDirection();
		sd.Init(DirectionIndex.Sound, value);
		sd.SetSoundDirection(soundName);
		info._basic = sd;
		
		m_directionList.Add(info);
		ListSort();
	}
		#endregion
	#endregion
	
	/// <summary>
	/// Empties the timeline by releasing each direction before destroying its slider object, the
	/// same clearing ParserDirection does before loading.
	/// </summary>
	public void Reset() {
		for(int i =0;i<m_directionList.Count;++i) {
			DirectionInfo controller = m_directionList[i];
			controller._basic.Release();
			Destroy(controller.gameObject);
		}
		m_directionList.Clear();
	}

	/// <summary>
	/// Rewinds playback. It ends every direction, returns both attacker hands to identity local
	/// transforms and snaps attacker and defender back to their current tiles' positions. It then
	/// sets the slider and m_currTime to 0, so attacker and defender must be set.
	/// </summary>
	void ResetController() {
		for(int i =0;i<m_directionList.Count;++i) {
			DirectionInfo info = m_directionList[i];
			info._basic.DirectionEnd();
		}
		ResetTrail();
		SDToolScene.Instance.m_attacker.pos = SDToolScene.Instance.m_attacker.GetCurrTile().pos;
		SDToolScene.Instance.m_defender.pos = SDToolScene.Instance.m_defender.GetCurrTile().pos;

		m_effectSlider.value = 0f; m_currTime = 0;
	}

	void ResetTrail() {
		SDToolScene.Instance.m_attacker.m_lHand.transform.localScale = Vector3.one;
		SDToolScene.Instance.m_attacker.m_lHand.transform.localRotation = Quaternion.identity;
		SDToolScene.Instance.m_attacker.m_lHand.transform.localPosition = Vector3.zero;
		
		SDToolScene.Instance.m_attacker.m_rHand.transform.localScale = Vector3.one;
		SDToolScene.Instance.m_attacker.m_rHand.transform.localRotation = Quaternion.identity;
		SDToolScene.Instance.m_attacker.m_rHand.transform.localPosition = Vector3.zero;
	}



	#region event slider
	/// <summary>
	/// Removes the entry whose cloned slider object is gameObject. Only the first match is removed,
	/// and an unknown object changes nothing. Removal keeps the remaining order, so no re-sort is
	/// needed.
	/// </summary>
	public void DeleteEvent(GameObject gameObject) {
		for(int i =0;i<m_directionList.Count;++i) {
			DirectionInfo info = m_directionList[i];
			if(info.gameObject == gameObject) {
				Destroy(info.gameObject);
				m_directionList.RemoveAt(i);
				break;
			}
		}
	}
	/// <summary>
	/// Forwards editing to the first entry whose slider object matches; nothing happens when none
	/// matches.
	/// </summary>
	public void EditEvent(GameObject gameObject) {
		for(int i =0;i<m_directionList.Count;++i) {
			DirectionInfo info = m_directionList[i];
			if(info.gameObject == gameObject) {
				info._basic.EditDirection();
				break;
			}
		}
	}

	public void OnPressThumb(GameObject thumb, bool pressed) {
		if(pressed) {
			
		}
	}
	#endregion
	
	/// <summary>
	/// Selection sort by GetValue, ascending. Each pass scans the remaining entries for the
	/// smallest value and moves it to m_sortList, and everything is copied back at the end. The
	/// strict &gt; keeps the earlier of equal values, so ties keep insertion order; values 0.5,
	/// 0.2, 0.5 come out as 0.2, then the first 0.5, then the second. Cost grows with the square of
	/// the entry count.
	/// </summary>
	public void ListSort() {
		m_sortList.Clear();

		while(m_directionList.Count > 0) {
			DirectionInfo info = null;
			for(int i =0;i<m_directionList.Count;++i) {
				if(info == null) {
					info = m_directionList[i];
				}
				else {
					DirectionInfo other = m_directionList[i];
					if(info._basic.GetValue() > other._basic.GetValue()) {
						info = other;
					}

				}
			}
			
			m_sortList.Add(info);
			m_directionList.Remove(info);
		}

		for(int i =0;i<m_sortList.Count;++i) {
			m_directionList.Add(m_sortList[i]);
		}
		m_sortList.Clear();
	}
}
