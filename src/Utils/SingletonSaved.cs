using UnityEngine;

namespace Velrania.Lib.Utils
{
	/// <summary>
	/// A singleton placed in a scene with its Inspector settings; the first one awake is kept
	/// across level loads and any later copy destroys itself.
	/// </summary>
	public class SingletonSaved<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		/// <summary>
		/// The kept instance, looked up in the scene if none is known yet.
		/// </summary>
		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
				}
				return instance;
			}
		}

		protected virtual void Awake()
		{
			if (instance == null || instance == this)
			{
				instance = this as T;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
