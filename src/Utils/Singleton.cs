using UnityEngine;

namespace Velrania.Lib.Utils
{
	/// <summary>
	/// One shared component of type T, found in the scene or created on first use, and kept
	/// across level loads.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		/// <summary>
		/// Compares equal to null once the component has been destroyed.
		/// </summary>
		private static T instance;

		/// <summary>
		/// The one in the scene, or a new GameObject named after T that holds it.
		/// </summary>
		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
					if (instance == null)
					{
						GameObject holder = new GameObject(typeof(T).Name);
						instance = holder.AddComponent<T>();
					}
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}

		/// <summary>
		/// False when the instance was never made or has been destroyed; creates nothing.
		/// </summary>
		public static bool IsAlive()
		{
			return instance != null;
		}
	}
}
