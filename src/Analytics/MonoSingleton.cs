/*
 * Gives each component type T one shared static instance, found in the scene or created on first
 * read of Instance. Once any T is destroyed, Instance returns null for the rest of the session.
 */
namespace Analytics
{
	using UnityEngine;

	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		// Variables
		private static T s_Instance;
		private static bool s_IsDestroyed = false;

		// Properties
		public static T Instance
		{
			get
			{
				if(s_IsDestroyed)
				{
					return null;
				}

				if(s_Instance == null)
				{
					// An existing T in the scene is reused before a new GameObject is made, and
					// DontDestroyOnLoad keeps that new object across scene loads.
					s_Instance = FindObjectOfType(typeof(T)) as T;
					if(s_Instance == null)
					{
						GameObject obj = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(obj);

						s_Instance = obj.AddComponent(typeof(T)) as T;
					}
				}

				return s_Instance;
			}
		}

		protected virtual void OnDestroy()
		{
			if(s_Instance)
			{
				Destroy(s_Instance);
			}

			s_Instance = null;
			// This flag is never cleared, so later reads of Instance return null and do not create
			// a replacement object.
			s_IsDestroyed = true;
		}
	}
}
