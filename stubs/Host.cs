// Stand-in for the engine's player: Application, Time, Screen, SystemInfo, Input, Debug, PlayerPrefs and
// Resources, and the host-side part that tests and the example use to play the engine's and the editor's
// part (run frames, tap objects, set touches and settings, name levels, register prefabs, start afresh).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>The host side: what the engine and the editor would do around the library's components.</summary>
	public static class Host
	{
		internal static readonly List<string> Levels = new List<string>();
		internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
		internal static Vector2? guiClick;

		/// <summary>Starts a fresh state: every object destroyed as at quit, settings back to their defaults.</summary>
		public static void Reset()
		{
			for (int i = 0; i < 10 && Scene.Objects.Count > 0; i++)
			{
				foreach (GameObject go in Scene.Objects.Where(o => o.transform.parent == null).ToArray()) Scene.DestroyNow(go);
			}
			Scene.Objects.Clear();
			Scene.Coroutines.Clear();
			Scene.PendingDestroy.Clear();
			Levels.Clear();
			Builders.Clear();
			Prefabs.Clear();
			guiClick = null;
			Time.time = 0;
			Time.deltaTime = 0;
			Input.touches = new Touch[0];
			Input.mousePosition = new Vector3();
			Screen.width = 1024;
			Screen.height = 768;
			Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = true;
			SystemInfo.deviceModel = "PC";
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.systemLanguage = SystemLanguage.English;
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "velrania-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Application.persistentDataPath);
			Application.openedURLs.Clear();
			Application.quitCalled = false;
			Application.loadedLevel = 0;
			Application.loadedLevelName = string.Empty;
			Application.pendingLevel = null;
			Resources.folders.Clear();
			Resources.folders.Add(Path.Combine(AppContext.BaseDirectory, "Resources"));
			Caching.Cache.Clear();
			WWW.Loaded.Clear();
			GooglePlayDownloader.Reset();
			GA.API.Design.events.Clear();
		}

		/// <summary>Names the levels in build order.</summary>
		public static void SetLevels(params string[] names)
		{
			Levels.Clear();
			Levels.AddRange(names);
		}

		/// <summary>Gives the method that builds a level's objects when it is loaded.</summary>
		public static void SetLevelBuilder(string name, Action build) { Builders[name] = build; }

		/// <summary>Registers a prefab for Resources.Load; it leaves the scene and becomes an asset.</summary>
		public static void RegisterPrefab(string name, GameObject prefab)
		{
			MarkAsset(prefab);
			prefab.activeSelfFlag = true;
			Prefabs[name] = prefab;
		}

		static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			Scene.Objects.Remove(go);
			foreach (Transform child in go.transform) MarkAsset(child.gameObject);
		}

		/// <summary>Runs frames, each advancing Time by the step.</summary>
		public static void RunFrames(int count, float step = 0.02f)
		{
			for (int i = 0; i < count; i++) Frame(step);
		}

		/// <summary>Runs frames until the given seconds have passed.</summary>
		public static void RunSeconds(float seconds, float step = 0.02f)
		{
			float end = Time.time + seconds;
			while (Time.time < end - 1e-5f) Frame(step);
		}

		static void Frame(float step)
		{
			Time.deltaTime = step;
			Time.time += step;
			Scene.frameCount++;
			Scene.inFrame = true;
			try
			{
				foreach (MonoBehaviour mb in Scene.Running())
				{
					if (!mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
					{
						mb.started = true;
						Scene.Call(mb, "Start");
					}
				}
				Each("Update");
				Scene.RunCoroutines();
				Each("LateUpdate");
				// OnGUI runs once per frame here, while Unity calls it several times a frame, once
				// for each GUI event such as layout and repaint.
				Each("OnGUI");
				guiClick = null;
				foreach (Object o in Scene.PendingDestroy.ToArray()) Scene.DestroyNow(o);
				Scene.PendingDestroy.Clear();
			}
			finally
			{
				Scene.inFrame = false;
			}
			if (Application.pendingLevel != null)
			{
				object level = Application.pendingLevel;
				Application.pendingLevel = null;
				Application.Load(level);
			}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Scene.Running())
			{
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Scene.Call(mb, message);
			}
		}

		static bool Touchable(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			Collider2D c2 = go.GetComponent<Collider2D>();
			Collider c3 = go.GetComponent<Collider>();
			return (c2 != null && c2.enabled) || (c3 != null && c3.enabled);
		}

		static void Mouse(GameObject go, string message)
		{
			if (!Touchable(go)) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!mb.destroyed) Scene.Call(mb, message);
			}
		}

		/// <summary>A tap with the mouse on the object: OnMouseDown, OnMouseUp, OnMouseUpAsButton.</summary>
		public static void Tap(GameObject go)
		{
			Press(go);
			Release(go);
		}

		public static void Press(GameObject go) { Mouse(go, "OnMouseDown"); }

		public static void Drag(GameObject go) { Mouse(go, "OnMouseDrag"); }

		public static void Release(GameObject go)
		{
			bool touchable = Touchable(go);
			Mouse(go, "OnMouseUp");
			if (touchable) Mouse(go, "OnMouseUpAsButton");
		}

		/// <summary>Clicks the screen at a GUI point (from the top left) during the next frame's OnGUI.</summary>
		public static void ClickGUI(float x, float y) { guiClick = new Vector2(x, y); }

		/// <summary>Sets the touches that the next frames see.</summary>
		public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Returns the simulated frame clock, so it moves only as frames are run; in Unity it is
		/// the real time since startup and keeps moving between frames and regardless of timeScale.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
	}

	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public static class SystemInfo
	{
		public static string deviceModel = "PC";
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor,
		IPhonePlayer, Android, LinuxPlayer, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM, WP8Player
	}

	public enum SystemLanguage { Afrikaans, Chinese, English, French, German, Spanish, Unknown }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath = Path.GetTempPath();
		public static int loadedLevel;
		public static string loadedLevelName = string.Empty;
		/// <summary>Host side: the URLs opened, in order, and whether Quit was called.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitCalled;
		internal static object pendingLevel;

		/// <summary>
		/// Always true, as in a running player; Unity's editor gives false outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }

		public static void OpenURL(string url)
		{
			// The URL is only recorded and logged; no browser or other application is opened,
			// unlike Unity.
			openedURLs.Add(url);
			Debug.Log("[Application] OpenURL " + url);
		}

		/// <summary>
		/// Only sets the flag and the program keeps running, whereas a Unity player closes.
		/// </summary>
		public static void Quit() { quitCalled = true; }

		public static void LoadLevel(int index) { Request(index); }

		public static void LoadLevel(string name) { Request(name); }

		static void Request(object level)
		{
			if (Scene.inFrame) pendingLevel = level;
			else Load(level);
		}

		/// <summary>Unloads the level's objects but those kept, builds the new one, then sends OnLevelWasLoaded.</summary>
		internal static void Load(object level)
		{
			int index = level is int ? (int)level : Host.Levels.IndexOf((string)level);
			if (index < 0 || index >= Host.Levels.Count)
			{
				Debug.LogError("Level '" + level + "' couldn't be loaded because it is not in the build settings");
				return;
			}
			foreach (GameObject go in Scene.Objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToArray()) Scene.DestroyNow(go);
			loadedLevel = index;
			loadedLevelName = Host.Levels[index];
			Action build;
			if (Host.Builders.TryGetValue(loadedLevelName, out build)) build();
			foreach (MonoBehaviour mb in Scene.Running()) Scene.Call(mb, "OnLevelWasLoaded", index);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// The context object is ignored; Unity uses it to highlight that object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	/// <summary>Keys kept in a file in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static string loadedFrom;
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values()
		{
			if (loadedFrom != FilePath)
			{
				loadedFrom = FilePath;
				values.Clear();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] kv = line.Split('\t');
						values[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
					}
				}
			}
			return values;
		}

		static void Set(string key, string value)
		{
			Values()[key] = value;
			// The whole file is rewritten on every set, so values reach disk at once; Unity keeps
			// them in memory until PlayerPrefs.Save or quit.
			File.WriteAllLines(FilePath, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }

		public static void SetString(string key, string value) { Set(key, value); }

		public static string GetString(string key)
		{
			string v;
			return Values().TryGetValue(key, out v) ? v : string.Empty;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }

		public static int GetInt(string key)
		{
			string v;
			int i;
			return Values().TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0;
		}
	}

	/// <summary>Text files and images of the Resources folders, and the prefabs that the host registered.</summary>
	public static class Resources
	{
		/// <summary>Host side: the folders searched; the project's Resources folder beside the program first.</summary>
		public static readonly List<string> folders = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };
		static readonly string[] images = { ".png", ".jpg" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			GameObject prefab;
			if (type.IsAssignableFrom(typeof(GameObject)) && Host.Prefabs.TryGetValue(path, out prefab)) return prefab;
			foreach (string folder in folders)
			{
				string dir = Path.GetDirectoryName(Path.Combine(folder, path));
				if (!Directory.Exists(dir)) continue;
				foreach (string file in Directory.GetFiles(dir).OrderBy(f => f))
				{
					if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path)) continue;
					bool image = images.Contains(Path.GetExtension(file).ToLowerInvariant());
					// Any requested type that a Sprite fits, including Object from the
					// one-argument Load, gives a Sprite with only a name and no pixels; Unity
					// gives the Texture2D when no Sprite type is asked for.
					if (image && type.IsAssignableFrom(typeof(Sprite))) return new Sprite { name = Path.GetFileName(path) };
					if (!image && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			}
			return null;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}
}
