// Stands in for Unity's built-in components: Camera (plain projection maths on a fixed screen), renderers and audio (keep their
// properties, draw and play nothing), colliders, and Physics raycasts against box colliders; LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, depth;
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		float m_aspect = -1f;
		public float aspect { get { return m_aspect > 0f ? m_aspect : Screen.width / (float)Screen.height; } set { m_aspect = value; } }

		static Camera s_main;
		// The enabled camera tagged MainCamera on an active object.
		public static Camera main
		{
			get
			{
				if (s_main != null && s_main.enabled && s_main.CompareTag("MainCamera") && s_main.m_gameObject.activeInHierarchy)
				{
					return s_main;
				}
				foreach (GameObject go in Engine.s_objects)
				{
					Camera c = !go.m_destroyed && go.CompareTag("MainCamera") && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled)
					{
						return s_main = c;
					}
				}
				return null;
			}
		}

		// half sizes of the view at distance z along the camera's forward
		Vector2 Half(float z)
		{
			float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector2(h * aspect, h);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 l = Quaternion.Inverse(t.rotation) * (p - t.position);
			Vector2 h = Half(l.z);
			return new Vector3(h.x == 0f ? 0.5f : l.x / (2f * h.x) + 0.5f, h.y == 0f ? 0.5f : l.y / (2f * h.y) + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Transform t = transform;
			Vector2 h = Half(v.z);
			return t.position + t.rotation * new Vector3((v.x - 0.5f) * 2f * h.x, (v.y - 0.5f) * 2f * h.y, v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewportPoint(s);
			Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled = true;
		public Material material { get { return m_material ?? (m_material = new Material((Shader)null)); } set { m_material = value; } }
	}

	public class LineRenderer : Renderer
	{
		public int positionCount;
		public float startWidth = 1f, endWidth = 1f;
		Vector3[] m_positions = new Vector3[0];
		public void SetVertexCount(int count) { positionCount = count; Array.Resize(ref m_positions, count); }
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= m_positions.Length)
			{
				Array.Resize(ref m_positions, index + 1);
			}
			m_positions[index] = position;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		bool m_playing;
		public bool isPlaying { get { return m_playing && clip != null; } }
		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		// the distance along the ray to this collider, or -1 when it is missed
		internal virtual float Hit(Vector3 origin, Vector3 direction) { return -1f; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override float Hit(Vector3 origin, Vector3 direction)
		{
			// in the box's turned (not scaled) frame, so a box scaled to no height is still met, as a tile at its lowest level
			Transform t = transform;
			Quaternion back = Quaternion.Inverse(t.rotation);
			Vector3 lo = Vector3.Scale(center - size * 0.5f, t.lossyScale), hi = Vector3.Scale(center + size * 0.5f, t.lossyScale);
			return Hit(new Vector3(Math.Min(lo.x, hi.x), Math.Min(lo.y, hi.y), Math.Min(lo.z, hi.z)), new Vector3(Math.Max(lo.x, hi.x), Math.Max(lo.y, hi.y), Math.Max(lo.z, hi.z)), back * (origin - t.position), back * direction);
		}
		// The distance along the ray to the box from lo to hi, or -1 when the ray misses it.
		static float Hit(Vector3 lo, Vector3 hi, Vector3 o, Vector3 d)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1E-12f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
					{
						return -1f;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			if (tmax < tmin || tmax < 0f)
			{
				return -1f;
			}
			return Math.Max(tmin, 0f);
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		// Every enabled box collider of an active object on the layers of the mask that the ray meets within the distance, nearest first.
		static List<RaycastHit> Hits(Ray ray, float distance, int mask)
		{
			List<RaycastHit> l = new List<RaycastHit>();
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.m_destroyed || (mask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_components)
				{
					Collider col = c as Collider;
					float d = col != null && col.enabled ? col.Hit(ray.origin, ray.direction) : -1f;
					if (d >= 0f && d <= distance)
					{
						l.Add(new RaycastHit { collider = col, distance = d });
					}
				}
			}
			l.Sort((a, b) => a.distance.CompareTo(b.distance));
			return l;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			List<RaycastHit> l = Hits(ray, maxDistance, layerMask);
			hitInfo = l.Count > 0 ? l[0] : default(RaycastHit);
			return l.Count > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray) { return Hits(ray, float.PositiveInfinity, DefaultRaycastLayers).ToArray(); }
	}

	public struct LayerMask
	{
		// Unity's built-in layers; a name the project's layer list would have held gets the next free user layer (8-31).
		static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer(string layerName)
		{
			int i = s_names.IndexOf(layerName);
			if (i < 0 && !string.IsNullOrEmpty(layerName) && s_names.Count < 32)
			{
				s_names.Add(layerName);
				i = s_names.Count - 1;
			}
			return i;
		}
	}
}
