// Stand-ins for the plug-ins that the library uses: the NGUI widgets (UILabel, UIInput, UI2DSprite,
// UIGrid, UIScrollView) as plain components, the analytics call GA.API.Design.NewEvent, which records and
// logs each event, and GooglePlayDownloader, which looks for the expansion file in a folder under
// persistentDataPath and records the fetch.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UIInput : MonoBehaviour
{
	public string value;
}

public class UI2DSprite : MonoBehaviour { }

public class UIGrid : MonoBehaviour { }

public class UIScrollView : MonoBehaviour
{
	/// <summary>Host side: how many times the position was reset.</summary>
	public int resetCount;

	public void ResetPosition() { resetCount++; }
}

public static class GA
{
	public static readonly GA_API API = new GA_API();
}

public class GA_API
{
	public readonly GA_Design Design = new GA_Design();
}

public class GA_Design
{
	/// <summary>Host side: the events sent, as "name|value|position".</summary>
	public readonly List<string> events = new List<string>();

	public void NewEvent(string eventName, float value, Vector3 position)
	{
		events.Add(eventName + "|" + value + "|" + position);
		Debug.Log("[GA] " + eventName + " " + value + " " + position);
	}
}

public static class GooglePlayDownloader
{
	/// <summary>Host side: whether external storage exists, the app's own package and version, and the fetches.</summary>
	public static bool storageAvailable = true;
	public static string appPackageName = "com.example.book";
	public static int appVersion = 1;
	public static int fetchCount;
	static string packageName;
	static int version;

	internal static void Reset()
	{
		storageAvailable = true;
		appPackageName = "com.example.book";
		appVersion = 1;
		fetchCount = 0;
		packageName = null;
		version = 0;
	}

	public static bool RunningOnAndroid() { return Application.platform == RuntimePlatform.Android; }

	public static void SetOBBPackageName(string name) { packageName = name; }

	public static void SetOBBVersion(int v) { version = v; }

	public static string GetExpansionFilePath()
	{
		if (!storageAvailable) return null;
		string path = Path.Combine(Application.persistentDataPath, "Android", "obb", packageName ?? appPackageName);
		Directory.CreateDirectory(path);
		return path;
	}

	/// <summary>The main expansion file, main.VERSION.PACKAGE.obb, when it is in the folder.</summary>
	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (expansionFilePath == null) return null;
		string file = Path.Combine(expansionFilePath, "main." + (version > 0 ? version : appVersion) + "." + (packageName ?? appPackageName) + ".obb");
		return File.Exists(file) ? file : null;
	}

	public static void FetchOBB() { fetchCount++; }
}
