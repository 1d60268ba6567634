/*
 * Lazily finds an existing component of type T in the scene, or creates a GameObject carrying one,
 * and keeps it alive across scene loads.
 */
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	protected SingletonBehaviour()
	{
	}

	public static T instance
	{
		get
		{
			if( null == _instance )
			{
				_instance = Object.FindObjectOfType(typeof(T)) as T;
				if( null == _instance )
				{
					GameObject obj = new GameObject();
					obj.name = typeof(T).ToString();
					_instance = obj.AddComponent<T>();
				}
				Object.DontDestroyOnLoad(_instance);
			}
			return _instance;
		}
	}
}
