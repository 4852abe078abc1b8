// Stand-in for the engine's built-in components (Camera, colliders and their hit tests, Rigidbody2D,
// renderers and materials, TextMesh, GUIText, GUI.Button, AudioSource, Animator) and the script attributes.
// Nothing is drawn or simulated: each keeps the state that the library sets and the host can read or set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		/// <summary>Screen pixels (from the bottom left) to world units, for an orthographic camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float halfH = orthographicSize;
			float halfW = halfH * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfW, c.y + (p.y / Screen.height * 2 - 1) * halfH, c.z + p.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
		}
	}

	public class Collider : Behaviour
	{
		internal virtual bool Contains(Vector2 p) { return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal override bool Contains(Vector2 p) { return new Bounds(transform.position, size).Contains(p); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal virtual bool Contains(Vector2 p) { return false; }

		public bool OverlapPoint(Vector2 point) { return enabled && gameObject.activeInHierarchy && Contains(point); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal override bool Contains(Vector2 p) { return new Bounds(transform.position + (Vector3)offset, size).Contains(p); }
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
	}

	/// <summary>A ray along the view hits the nearest (lowest z) enabled collider whose box holds its origin.</summary>
	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Collider2D hit = Object.FindObjectsOfType<Collider2D>().Where(c => c.OverlapPoint(origin))
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
			return new RaycastHit2D { collider = hit };
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			Collider hit = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.Contains(ray.origin))
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
			hitInfo = new RaycastHit { collider = hit };
			return hit != null;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material() { }

		public Material(Material source) { color = source.color; }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		/// <summary>Host side: whether a camera sees it, and the size of its bounds.</summary>
		public bool isVisible = true;
		public Vector3 boundsSize = new Vector3(1, 1, 0);

		public Material material
		{
			get { return mat ?? (mat = new Material()); }
			set { mat = value; }
		}

		public Bounds bounds { get { return new Bounds(transform.position, boundsSize); } }
	}

	public class MeshRenderer : Renderer { }

	public class Sprite : Object { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class TextAsset : Object
	{
		public TextAsset() : this(new byte[0]) { }

		public TextAsset(byte[] bytes) { this.bytes = bytes; }

		public byte[] bytes { get; }

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		Material mat;
		public string text;

		public Material material
		{
			get { return mat ?? (mat = new Material()); }
			set { mat = value; }
		}
	}

	public static class GUI
	{
		/// <summary>True on the frame when the host clicks inside the rect.</summary>
		public static bool Button(Rect position, string text)
		{
			return Host.guiClick.HasValue && position.Contains(Host.guiClick.Value);
		}
	}

	public static class Gizmos
	{
		/// <summary>Editor drawing only; nothing to draw here.</summary>
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>Host side: how many times Play was called.</summary>
		public int playCount;

		public void Play() { playCount++; }
	}

	public class Animation : Behaviour { }

	public struct AnimatorStateInfo
	{
		public int nameHash { get; set; }
		public float normalizedTime { get; set; }
	}

	/// <summary>Records triggers and integers; the host sets the state info and the transition flag.</summary>
	public class Animator : Behaviour
	{
		public readonly List<int> triggerCalls = new List<int>();
		public readonly HashSet<int> pendingTriggers = new HashSet<int>();
		public readonly Dictionary<int, int> integers = new Dictionary<int, int>();
		public AnimatorStateInfo stateInfo;
		public bool inTransition;

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char ch in name ?? string.Empty) h = (h ^ ch) * 16777619;
				return h;
			}
		}

		public void SetTrigger(int id)
		{
			triggerCalls.Add(id);
			pendingTriggers.Add(id);
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

		public void ResetTrigger(string name) { pendingTriggers.Remove(StringToHash(name)); }

		public void SetInteger(string name, int value) { integers[StringToHash(name)] = value; }

		public int GetInteger(string name)
		{
			int v;
			return integers.TryGetValue(StringToHash(name), out v) ? v : 0;
		}

		public bool IsInTransition(int layerIndex) { return inTransition; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return stateInfo; }

		/// <summary>Host side: how many times the trigger was set.</summary>
		public int TriggerCount(string name) { return triggerCalls.Count(t => t == StringToHash(name)); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
