using System.Collections.Generic;
using UnityEngine;

namespace Velrania.Lib.Utils
{
	/// <summary>
	/// Helpers shared by the library's components.
	/// </summary>
	public static class Utilities
	{
		/// <summary>
		/// The names from the root down to obj, joined by separator, e.g. "root->child->obj".
		/// </summary>
		public static string GetGameObjectPath(GameObject obj, string separator)
		{
			string path = obj.name;
			Transform parent = obj.transform.parent;
			while (parent != null)
			{
				path = parent.name + separator + path;
				parent = parent.parent;
			}
			return path;
		}

		/// <summary>
		/// The main camera of the scene.
		/// </summary>
		public static UnityEngine.Camera GetCamera()
		{
			return UnityEngine.Camera.main;
		}

		/// <summary>
		/// Turns off the enabled colliders of the scene and returns their game objects, for
		/// ReActiveAllCollider.
		/// </summary>
		/// <param name="collider2D">Turn off the Collider2D components.</param>
		/// <param name="collider3D">Turn off the 3D Collider components.</param>
		public static List<GameObject> DesactiveAllCollider(bool collider2D, bool collider3D)
		{
			List<GameObject> objects = new List<GameObject>();
			if (collider2D)
			{
				foreach (Collider2D col in UnityEngine.Object.FindObjectsOfType<Collider2D>())
				{
					if (col.enabled)
					{
						col.enabled = false;
						if (!objects.Contains(col.gameObject))
							objects.Add(col.gameObject);
					}
				}
			}
			if (collider3D)
			{
				foreach (Collider col in UnityEngine.Object.FindObjectsOfType<Collider>())
				{
					if (col.enabled)
					{
						col.enabled = false;
						if (!objects.Contains(col.gameObject))
							objects.Add(col.gameObject);
					}
				}
			}
			return objects;
		}

		/// <summary>
		/// Turns the colliders of the given game objects on again; destroyed ones are skipped.
		/// </summary>
		public static void ReActiveAllCollider(List<GameObject> list)
		{
			foreach (GameObject obj in list)
			{
				if (obj == null) continue;
				Collider2D col2D = obj.GetComponent<Collider2D>();
				if (col2D != null) col2D.enabled = true;
				Collider col = obj.GetComponent<Collider>();
				if (col != null) col.enabled = true;
			}
		}
	}
}
