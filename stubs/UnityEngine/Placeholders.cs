// Stands in for Unity's scene and prefab assets (not written): placeholder trees completed field by field as the editor would have wired
// them, and Instantiate's deep copy of a tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		// How deep new components get their own fields completed (the scene's component is level 0).
		const int CompleteDepth = 8;
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		// The component class of that name in any loaded assembly (the game's first), or null.
		internal static Type FindType(string name)
		{
			if (!s_types.TryGetValue(name, out Type found))
			{
				try
				{
					Assembly.Load("Game");
				}
				catch (Exception)
				{
				}
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type t = a.IsDynamic ? null : a.GetType(name, false);
					if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
					{
						found = t;
						if (t.Assembly.GetName().Name == "Game")
						{
							break;
						}
					}
				}
				s_types[name] = found;
			}
			return found;
		}

		// A root object named `name` carrying a completed `type` component; a scene object gets Awake/OnEnable once the tree stands.
		internal static GameObject MakeTree(string name, Type type, bool asset)
		{
			bool mode = s_assetMode;
			GameObject root;
			s_building++;
			s_assetMode = asset;
			try
			{
				root = new GameObject(name);
				if (asset)
				{
					root.AddComponent(typeof(Renderer));
				}
				if (type != null)
				{
					Complete(root.AddComponent(type), 0);
				}
			}
			finally
			{
				s_assetMode = mode;
				s_building--;
			}
			if (!asset && s_building == 0)
			{
				Activate(root);
			}
			return root;
		}

		// The fields of one class that Unity serializes (public or [SerializeField], not readonly, no delegates).
		static FieldInfo[] Serialized(Type t)
		{
			if (!s_fields.TryGetValue(t, out FieldInfo[] fields))
			{
				List<FieldInfo> l = new List<FieldInfo>();
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						l.Add(f);
					}
				}
				s_fields[t] = fields = l.ToArray();
			}
			return fields;
		}

		// What the missing assets held that their scripts do not tell: the script of a prefab named otherwise...
		internal static readonly Dictionary<string, string> s_prefabScripts = new Dictionary<string, string>
		{
			{ "DispositionList", "UnitIconList" },
			{ "AchiveListObject", "AchiveToolInfoList" },
			{ "EventSlider", "DirectionInfo" },
			{ "LearnSkillList", "SkillLearnList" },
		};
		// ...and, by "Class.field", about that field's object: "<field" sits under that field's object ("<" alone: beside its owner), "#tag", "+Component" carries
		// that component too, "*N:Component" has N children carrying that component (a grid's rows), "-" stays empty (made at run time),
		// ".field" fills that field of its stand-in (NGUI) component; "=value" is that (plain) field's value.
		static readonly Dictionary<string, string> s_fieldFacts = new Dictionary<string, string>
		{
			// the battle camera rig: yaw (root), pitch, distance, and on it the battle scene's main camera
			{ "BattleCamera.m_destCameraNode", "<m_rotateCameraNode" },
			{ "BattleCamera.m_mainCamera", "<m_destCameraNode #MainCamera" },
			{ "TurnListButton.m_nextTurn", "+TweenScale" },
			{ "EndConditionPanel.m_victoryGrid", "*3:CustomLabel" },
			{ "EndConditionPanel.m_loseGrid", "*3:CustomLabel" },
			{ "BattleScene.m_inputManager", "-" },
			// the tool scenes' camera rigs: the main camera on the pitch node
			{ "BattleMapToolCamera.m_mainCamera", "<m_cameraNode #MainCamera" },
			{ "SDToolCamera.m_mainCamera", "<m_cameraNode #MainCamera" },
			{ "SDToolScene.m_attacker", "-" },
			{ "SDToolScene.m_defender", "-" },
			{ "SDToolControllerPanel.m_effectSlider", ".thumb" },
			// the bag's dungeon-portal choice stays open once the item's detail panel has closed
			{ "DetailInvenPanel.m_eventDungeonPotalPanel", "<" },
			// the player panel's class list: a row for each of the five classes
			{ "PlayerMainPanel.m_jobList", "*5:PlayerJobList" },
			// the sweep-ticket check box takes its clicks through a collider that the panel switches off without tickets
			{ "StageAutoBattlePanel.m_useCleanupTicketToggle", "+UnityEngine.BoxCollider" },
			// the option panel closes on the back key
			{ "TownOptionPanel.m_backPanel", "=true" },
		};

		static void Complete(Component c, int depth)
		{
			if (depth >= CompleteDepth)
			{
				return;
			}
			GameObject go = c.m_gameObject;
			// the game's own fields only: a stand-in (NGUI...) keeps the values its code gives
			for (Type t = c.GetType(); t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in Serialized(t))
				{
					Complete(c, go, f, depth);
				}
			}
			string prefix = c.GetType().Name + ".";
			foreach (KeyValuePair<string, string> p in s_fieldFacts)
			{
				string field = p.Key.StartsWith(prefix) ? p.Key.Substring(prefix.Length) : null;
				if (field != null && p.Value[0] == '=')
				{
					FieldInfo vf = c.GetType().GetField(field);
					vf.SetValue(c, Convert.ChangeType(p.Value.Substring(1), vf.FieldType));
					continue;
				}
				GameObject g = field != null ? FieldObject(c, field) : null;
				if (g == null)
				{
					continue;
				}
				foreach (string fact in p.Value.Split(' '))
				{
					string rest = fact.Substring(1);
					if (fact[0] == '<')
					{
						Transform parent = rest.Length == 0 ? go.m_transform.m_parent : FieldObject(c, rest).m_transform;
						if (parent != null)
						{
							g.m_transform.SetParent(parent, false);
						}
					}
					else if (fact[0] == '#')
					{
						g.tag = rest;
					}
					else if (fact[0] == '+')
					{
						Complete(g.AddComponent(FindType(rest)), depth + 1);
					}
					else if (fact[0] == '-')
					{
						g.m_transform.m_parent.m_children.Remove(g.m_transform);
						Kill(g);
						c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, null);
					}
					else if (fact[0] == '.')
					{
						foreach (Component sc in g.m_components)
						{
							FieldInfo sf = sc.GetType().GetField(rest);
							if (sf != null && sf.GetValue(sc) == null)
							{
								sf.SetValue(sc, Fill(g, sf.FieldType, rest, depth + 1, true));
							}
						}
					}
					else
					{
						string[] n = rest.Split(':');
						for (int i = 0; i < int.Parse(n[0]); i++)
						{
							Complete(Child(g, i.ToString()).AddComponent(FindType(n[1])), depth + 1);
						}
					}
				}
			}
		}

		static GameObject FieldObject(Component c, string field)
		{
			object v = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(c);
			return v as GameObject ?? (v as Component)?.m_gameObject;
		}

		static void Complete(Component c, GameObject go, FieldInfo f, int depth)
		{
			Type ft = f.FieldType;
			object v = f.GetValue(c);
			if (typeof(Object).IsAssignableFrom(ft))
			{
				if (v == null)
				{
					f.SetValue(c, Fill(go, ft, f.Name, depth, true));
				}
			}
			else if (ft.IsArray)
			{
				Type et = ft.GetElementType();
				if (v == null)
				{
					f.SetValue(c, Array.CreateInstance(et, 0));
				}
				else if (typeof(Object).IsAssignableFrom(et))
				{
					Array a = (Array)v;
					for (int i = 0; i < a.Length; i++)
					{
						if (a.GetValue(i) == null)
						{
							a.SetValue(Fill(go, et, f.Name + i, depth, false), i);
						}
					}
				}
			}
			else if (v == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
			{
				f.SetValue(c, Activator.CreateInstance(ft));
			}
			else if (v == null && ft == typeof(string))
			{
				f.SetValue(c, "");
			}
		}

		static object Fill(GameObject owner, Type type, string name, int depth, bool single)
		{
			// a plain object of a prefab is a mesh: it carries a (blank) renderer
			if (type == typeof(GameObject) || type == typeof(Transform))
			{
				GameObject g = Child(owner, name);
				g.AddComponent(typeof(Renderer));
				return type == typeof(GameObject) ? (object)g : g.m_transform;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || type.ContainsGenericParameters)
				{
					return null;
				}
				for (Transform t = single ? owner.m_transform : null; t != null; t = t.m_parent)
				{
					Component above = t.m_gameObject.GetComponent(type);
					if (above != null)
					{
						return above;
					}
				}
				GameObject child = Child(owner, name);
				try
				{
					Component c = child.AddComponent(type);
					Complete(c, depth + 1);
					return c;
				}
				catch (Exception e)
				{
					Report(e);
					return null;
				}
			}
			try
			{
				return Blank(type, name);
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		static GameObject Child(GameObject owner, string name)
		{
			GameObject g = new GameObject(name);
			g.m_transform.SetParent(owner.m_transform, false);
			return g;
		}

		// A blank asset (texture, material, sound, font...) of that type.
		internal static Object Blank(Type type, string name)
		{
			if (type.IsAbstract || type == typeof(Object))
			{
				return null;
			}
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		// Instantiate: a deep copy of the tree (serialized field values copied, references inside the tree pointing at the copies).
		internal static Object Clone(Object original, Transform parent, bool place, Vector3 pos, Quaternion rot)
		{
			if (!Object.Alive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject src = original as GameObject ?? (original as Component)?.m_gameObject;
			if (src == null)
			{
				Object o = original.Copy();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool mode = s_assetMode;
			GameObject copy;
			s_building++;
			s_assetMode = false;
			try
			{
				copy = CloneTree(src, map);
				copy.m_name = src.m_name + "(Clone)";
				foreach (KeyValuePair<object, object> p in map)
				{
					if (p.Key is Component c && !(c is Transform))
					{
						CopyFields(c, (Component)p.Value, map);
					}
				}
				if (parent != null)
				{
					copy.m_transform.SetParent(parent, false);
				}
				if (place)
				{
					copy.m_transform.position = pos;
					copy.m_transform.rotation = rot;
				}
			}
			finally
			{
				s_assetMode = mode;
				s_building--;
			}
			if (s_building == 0 && copy.activeInHierarchy)
			{
				Activate(copy);
			}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(s.m_name);
			g.m_active = s.m_active;
			g.tag = s.tag;
			g.layer = s.layer;
			Transform st = s.m_transform, t = g.m_transform;
			t.m_pos = st.m_pos;
			t.m_rot = st.m_rot;
			t.m_scale = st.m_scale;
			map[s] = g;
			map[st] = t;
			foreach (Component c in s.m_components)
			{
				if (!(c is Transform) && !c.m_destroyed)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.m_gameObject = g;
					g.m_components.Add(n);
					Added(n);
					map[c] = n;
				}
			}
			foreach (Transform ch in st.m_children)
			{
				CloneTree(ch.m_gameObject, map).m_transform.SetParent(t, false);
			}
			return g;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour))
				{
					continue;
				}
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in engine ? t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) : Serialized(t))
				{
					if (!f.IsInitOnly && CopyValue(f.GetValue(src), map, 0, out object v))
					{
						f.SetValue(dst, v);
					}
				}
			}
		}

		// A serialized value as Unity copies it; false for what Unity does not serialize (the copy keeps its own).
		static bool CopyValue(object v, Dictionary<object, object> map, int depth, out object copy)
		{
			copy = v;
			if (v == null || v is string || v.GetType().IsValueType)
			{
				return true;
			}
			if (v is Object o)
			{
				copy = map.TryGetValue(o, out object m) ? m : o;
				return true;
			}
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					CopyValue(a.GetValue(i), map, depth + 1, out object e);
					n.SetValue(e, i);
				}
				copy = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
				{
					CopyValue(e, map, depth + 1, out object ce);
					n.Add(ce);
				}
				copy = n;
				return true;
			}
			if (t.IsSerializable && !(v is Delegate) && depth < 8)
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				{
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						CopyValue(f.GetValue(v), map, depth + 1, out object fv);
						f.SetValue(n, fv);
					}
				}
				copy = n;
				return true;
			}
			return false;
		}
	}
}
