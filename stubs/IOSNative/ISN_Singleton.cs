// Stands in for IOSNative's ISN_Singleton: each native manager is one persistent object, made on first use.
using UnityEngine;

public class ISN_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject obj = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(obj);
				s_instance = obj.AddComponent<T>();
			}
			return s_instance;
		}
	}
}
