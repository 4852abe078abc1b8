/*
 * Runs the collection bundle loader against a local HTTP server, and also tests the expansion-file
 * check built on GooglePlayDownloader, the collection tabs, and the achievement manager with its
 * analytics events. In the bundle tests, a loading scene is built, LoadBundle reads a version
 * list, downloads the bundle and its translation bundle, and switches level. Frames are pumped
 * until the level name changes, and the server logs each path so downloads can be counted. The
 * expansion tests write obb files under persistentDataPath to decide what the downloader finds.
 * The achievement tests read the events GA records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Velrania.Bundle.PageCollection;
using Velrania.Lib.Model.AchievementManager;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.LanguageManager;
using Xunit;

/// <summary>Achievements, the collection bundle, the expansion file check.</summary>
public class BundleObbAchievementTests : EngineTest
{
	/// <summary>A game's bundle server on loopback: serves its files, 404 otherwise, and counts the requests.</summary>
	sealed class Server : IDisposable
	{
		/// <summary>
		/// Maps a path to its body; a path not present gets a 404. It and asked are guarded by
		/// locking files, since Serve runs on a pool task.
		/// </summary>
		public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		public readonly List<string> asked = new List<string>();
		readonly HttpListener listener = new HttpListener();
		public readonly string url;

		public Server()
		{
			// Port 0 lets the system pick a free port; this listener is stopped so HttpListener
			// can take that port.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
			free.Stop();
			listener.Prefixes.Add(url);
			listener.Start();
			Task.Run(Serve);
		}

		public void Put(string path, string text) { lock (files) files[path] = Encoding.UTF8.GetBytes(text); }

		public int Count(string path) { lock (files) return asked.FindAll(p => p == path).Count; }

		async Task Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				// GetContextAsync throws once Dispose stops the listener, which ends the loop.
				try { c = await listener.GetContextAsync(); } catch { return; }
				// Paths are kept without the leading slash, matching the keys given to Put.
				string path = c.Request.Url.AbsolutePath.TrimStart('/');
				byte[] data;
				lock (files)
				{
					asked.Add(path);
					files.TryGetValue(path, out data);
				}
				if (data == null) c.Response.StatusCode = 404;
				else c.Response.OutputStream.Write(data, 0, data.Length);
				c.Response.Close();
			}
		}

		public void Dispose() { listener.Stop(); listener.Close(); }
	}

	/// <summary>
	/// One key, hello, with French and English texts; served as the translation bundle's content.
	/// </summary>
	const string Xml = "<translations><text key=\"hello\"><French>bonjour</French><English>hello</English></text></translations>";

	static string Bundle(int version, bool translate = false)
	{
		// For example, version 7 with translate gives
		// BundlesVersion/7/Collection-Android-Translate.unity3d.
		return "BundlesVersion/" + version + "/Collection-Android" + (translate ? "-Translate" : "") + ".unity3d";
	}

	/// <summary>Runs frames until the condition holds, for at most about ten seconds.</summary>
	static void Until(Func<bool> done)
	{
		// At most 1000 rounds of one frame plus a 10 ms sleep; the sleep gives the server task
		// time to answer.
		for (int i = 0; i < 1000 && !done(); i++)
		{
			Host.RunFrames(1);
			Thread.Sleep(10);
		}
	}

	/// <summary>The loading scene: logo, progress text and the loader with its collider off.</summary>
	static GameObject LoadingScene(Server s)
	{
		// Android selects the -Android bundle names, and the level list lets collectionsBundle be
		// loaded.
		Application.platform = RuntimePlatform.Android;
		Host.SetLevels("Collection", "collectionsBundle");
		Make("LogoLoading");
		Make("Progress").AddComponent<GUIText>();
		GameObject loader = Make("Loader");
		// The loader's collider starts off; the tests expect it on only when a retry is offered.
		loader.AddComponent<BoxCollider2D>().enabled = false;
		LoadBundle lb = loader.AddComponent<LoadBundle>();
		lb.versionURLComplete = s.url + "version.txt";
		lb.bundleURL = s.url;
		return loader;
	}

	bool Loaded() { return Application.loadedLevelName == "collectionsBundle"; }

	[Fact]
	public void TheCollectionBundleOfTheServersVersionLoadsWithItsTranslationAndCamera()
	{
		using (Server s = new Server())
		{
			// The test expects the loader to take 7 from the My_Book entry and ignore the other
			// one.
			s.Put("version.txt", "Other:3;My_Book:7");
			s.Put(Bundle(7, true), Xml);
			s.Put(Bundle(7), "bundle");
			GameObject camPrefab = Make("Cameras");
			camPrefab.tag = "MainCamera";
			camPrefab.AddComponent<Camera>();
			Host.RegisterPrefab("Cameras", camPrefab);
			// Loading the level puts a camera tagged MainCamera next to LoadCamera, which is
			// expected to replace it with the Cameras prefab.
			GameObject oldCam = null;
			Host.SetLevelBuilder("collectionsBundle", () =>
			{
				oldCam = Make("Main Camera");
				oldCam.tag = "MainCamera";
				Make("Scene").AddComponent<LoadCamera>();
			});
			LoadingScene(s);

			Until(Loaded);
			Host.RunFrames(1);

			Assert.True(Loaded());
			Assert.Equal(7, PlayerPrefs.GetInt("VersionBundleCollection"));
			LanguageManager lm = (LanguageManager)DataManager.Instance.GetData("TranslateCollection");
			Assert.Equal("bonjour", lm.GetText("hello", "French"));
			// Unity's overloaded == reports a destroyed object as null while the reference is
			// still set, so this proves the old camera was destroyed rather than never made.
			Assert.True(oldCam == null && !ReferenceEquals(oldCam, null));
			Assert.Equal("Camera", Camera.main.name);
		}
	}

	[Fact]
	public void TheLargerOfServerAndStoredVersionIsUsedAndEachPlatformHasItsName()
	{
		using (Server s = new Server())
		{
			// stored 9 beats the server's 7; then no answer: the stored 5; then nothing stored: no download
			foreach (int stored in new[] { 9, 5, 0 })
			{
				Host.Reset();
				lock (s.files) s.files.Clear();
				if (stored == 9) s.Put("version.txt", "Other:3;My_Book:7");
				s.Put(Bundle(stored), "bundle");
				if (stored > 0) PlayerPrefs.SetInt("VersionBundleCollection", stored);
				GameObject loader = LoadingScene(s);
				// The wait ends on the level change or on the loader's log line for a version of
				// zero or below.
				Until(() => Loaded() || log.ToString().Contains("BUNDLE version <= 0"));
				Assert.Equal(stored > 0, Loaded());
				// with nothing to load the retry shows
				if (stored == 0) Assert.True(loader.GetComponent<BoxCollider2D>().enabled);
				// Exactly one download of the chosen version, and never the server's 7 when a
				// larger version is stored.
				Assert.Equal(stored > 0 ? 1 : 0, s.Count(Bundle(stored)));
				Assert.Equal(0, s.Count(Bundle(7)));
			}

			LoadBundle lb = Make("x").AddComponent<LoadBundle>();
			var names = new Dictionary<RuntimePlatform, string>
			{
				{ RuntimePlatform.IPhonePlayer, "iPhone" }, { RuntimePlatform.Android, "Android" },
				{ RuntimePlatform.WP8Player, "WP8Player" }, { RuntimePlatform.OSXPlayer, "StandaloneOSXUniversal" },
				{ RuntimePlatform.OSXEditor, "StandaloneOSXUniversal" }, { RuntimePlatform.WindowsPlayer, "StandaloneWindows" },
				{ RuntimePlatform.WindowsEditor, "StandaloneWindows" }, { RuntimePlatform.OSXWebPlayer, "WebPlayer" },
				{ RuntimePlatform.WindowsWebPlayer, "WebPlayer" }
			};
			// Editors and players of one OS map to the same folder name, and both web players map
			// to WebPlayer.
			foreach (var p in names)
			{
				Application.platform = p.Key;
				Assert.Equal(p.Value, lb.definePlatform());
			}
		}
	}

	[Fact]
	public void AMissingMainBundleShowsTheRetryStateAndATapRetriesWithACleanCache()
	{
		using (Server s = new Server())
		{
			s.Put("version.txt", "My_Book:2");
			s.Put(Bundle(2, true), Xml);
			GameObject loader = LoadingScene(s);
			GameObject logo = GameObject.Find("LogoLoading");
			GUIText progress = GameObject.Find("Progress").GetComponent<GUIText>();

			// The logo hides once the loader gives up on the missing main bundle; the stored
			// version stays 0 because nothing loaded.
			Until(() => !logo.activeSelf);
			Host.RunFrames(1);

			Assert.False(progress.enabled);
			Assert.True(loader.GetComponent<BoxCollider2D>().enabled);
			Assert.False(Loaded());
			Assert.Equal(0, PlayerPrefs.GetInt("VersionBundleCollection"));

			s.Put(Bundle(2), "bundle");
			// The tap brings back the progress text and the logo and turns the collider off again
			// before the retry.
			Host.Tap(loader);
			Assert.True(progress.enabled);
			Assert.True(logo.activeSelf);
			Assert.False(loader.GetComponent<BoxCollider2D>().enabled);
			Until(Loaded);

			Assert.True(Loaded());
			Assert.Equal(2, PlayerPrefs.GetInt("VersionBundleCollection"));
			// the cache was cleaned, so the translation bundle is fetched again
			Assert.Equal(2, s.Count(Bundle(2, true)));
		}
	}

	static Collection Tab(string name, bool active, UIGrid grid)
	{
		// Built inactive so the label, grid, state and colours are all set when the Collection
		// wakes.
		GameObject go = Make(name);
		go.SetActive(false);
		go.AddComponent<BoxCollider2D>();
		Make("label", go).AddComponent<TextMesh>();
		Collection c = go.AddComponent<Collection>();
		c.listCollection = grid;
		c.isActivate = active;
		c.colorActivate = Color.red;
		c.colorDesactivate = new Color(0, 0, 1, 1);
		go.SetActive(true);
		return c;
	}

	[Fact]
	public void ATapOnAnInactiveTabShowsOnlyItsGridAndRecoloursTheTabs()
	{
		UIScrollView scroll = Make("Scroll").AddComponent<UIScrollView>();
		UIGrid gridA = Make("GridA", scroll.gameObject).AddComponent<UIGrid>();
		UIGrid gridB = Make("GridB", scroll.gameObject).AddComponent<UIGrid>();
		Collection a = Tab("A", true, gridA), b = Tab("B", false, gridB);
		TextMesh labelA = a.GetComponentInChildren<TextMesh>(), labelB = b.GetComponentInChildren<TextMesh>();
		Host.RunFrames(1);
		Assert.True(gridA.gameObject.activeSelf);
		Assert.False(gridB.gameObject.activeSelf);

		// Tapping the already active tab changes nothing, not even the scroll position.
		Host.Tap(a.gameObject);
		Assert.Equal(0, scroll.resetCount);

		// Tapping B shows only its grid, colours its label red and resets the scroll once; a frame
		// later A carries the inactive blue.
		Host.Tap(b.gameObject);
		Assert.True(gridB.gameObject.activeSelf);
		Assert.False(gridA.gameObject.activeSelf);
		Assert.Equal(Color.red, labelB.color);
		Assert.Equal(1, scroll.resetCount);
		Host.RunFrames(1);
		Assert.Equal(new Color(0, 0, 1, 1), labelA.color);
		Assert.Equal(Color.red, labelB.color);
	}

	/// <summary>
	/// Relative folder under persistentDataPath, the same one GetExpansionFilePath builds.
	/// </summary>
	const string ObbFolder = "Android/obb/";

	OBBDownloader Obb(int nextLevel, float delay, params string[] kindle)
	{
		Host.SetLevels("Loader", "Page");
		GameObject go = Make("Obb");
		go.SetActive(false);
		OBBDownloader d = go.AddComponent<OBBDownloader>();
		d.popup = Make("Popup");
		d.popup.SetActive(false);
		d.UIText = Make("Text").AddComponent<GUIText>();
		d.nextLevelIndex = nextLevel;
		d.minDelayBeforeNextLevel = delay;
		d.expressionRegularForKindleModel = kindle;
		go.SetActive(true);
		return d;
	}

	/// <summary>
	/// Writes main.VERSION.PACKAGE.obb where GetMainOBBPath looks for it.
	/// </summary>
	static void PutObb(string package, int version)
	{
		string dir = Path.Combine(Application.persistentDataPath, ObbFolder + package);
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "main." + version + "." + package + ".obb"), "obb");
	}

	[Fact]
	public void WithTheExpansionFilePresentTheNextLevelLoadsAfterTheMinimumDelay()
	{
		Application.platform = RuntimePlatform.Android;
		// The file matches the app's own package and version 1, so no fetch is needed.
		PutObb("com.example.book", 1);
		OBBDownloader d = Obb(1, 1f);
		Assert.True(d.popup.activeSelf);

		// With a one-second minimum delay nothing loads at 0.9 s, and Page, index 1, is loaded by
		// 1.1 s.
		Host.RunSeconds(0.9f);
		Assert.Equal(0, Application.loadedLevel);
		Host.RunSeconds(0.2f);

		Assert.Equal("Page", Application.loadedLevelName);
		Assert.Equal(0, GooglePlayDownloader.fetchCount);
	}

	[Fact]
	public void OffAndroidOrOnKindleNoFileIsCheckedAndANegativeIndexLoadsNothing()
	{
		foreach (bool kindle in new[] { false, true })
		{
			Host.Reset();
			if (kindle) Application.platform = RuntimePlatform.Android;
			// The model name matches the kf.* pattern, and the platform is Android only when
			// kindle is true; either way no popup shows and nothing is fetched. Index -1 leaves
			// the level name empty, while off Android index 1 still loads Page.
			SystemInfo.deviceModel = "KFTHWI";
			OBBDownloader d = Obb(kindle ? -1 : 1, 0.5f, "kf.*");
			Host.RunFrames(1);
			Assert.False(d.popup.activeSelf);
			Host.RunSeconds(2f);
			Assert.Equal(kindle ? "" : "Page", Application.loadedLevelName);
			Assert.Equal(0, GooglePlayDownloader.fetchCount);
		}
	}

	[Fact]
	public void WithoutTheFileItIsFetchedAndTheLevelLoadsWhenItAppears()
	{
		// a version above 0 hands the package name and version on; 0 keeps the application's own
		foreach (int version in new[] { 3, 0 })
		{
			Host.Reset();
			Application.platform = RuntimePlatform.Android;
			OBBDownloader d = Obb(1, 0f);
			// With version 3 the downloader is expected to pass com.other and 3 on, so only that
			// file ends the wait; with 0 the app's own com.example.book version 1 file is enough.
			Set(d, "packageName", "com.other");
			Set(d, "packageVersion", version);
			Host.RunFrames(1);
			Assert.Equal("Need to Download Media. Please Stay Connected !", d.UIText.text);
			// 1.6 s in, exactly one fetch has been asked for.
			Host.RunSeconds(1.6f);
			Assert.Equal(1, GooglePlayDownloader.fetchCount);
			PutObb("com.example.book", 1);
			Host.RunSeconds(1f);
			Assert.Equal(version > 0 ? "" : "Page", Application.loadedLevelName);
			PutObb("com.other", 3);
			Host.RunSeconds(2f);
			Assert.Equal("Page", Application.loadedLevelName);
		}
	}

	[Fact]
	public void WithoutStorageTheErrorShowsInRedAndTheApplicationQuitsAfter20s()
	{
		Application.platform = RuntimePlatform.Android;
		// Without storage GetExpansionFilePath returns null; the message shows in red and the app
		// quits at 20 s, checked in 0.1 s steps on each side of that mark.
		GooglePlayDownloader.storageAvailable = false;
		OBBDownloader d = Obb(1, 0f);
		Host.RunFrames(1);
		Assert.Equal("No Storage is Available! Please insert SD-Card.", d.UIText.text);
		Assert.Equal(Color.red, d.UIText.material.color);
		Host.RunSeconds(19.9f, 0.1f);
		Assert.False(Application.quitCalled);
		Host.RunSeconds(0.2f, 0.1f);
		Assert.True(Application.quitCalled);
		Assert.Equal(0, Application.loadedLevel);
	}

	static AchievementManager Manager(int number, bool reset)
	{
		GameObject go = Make("Achievements");
		go.SetActive(false);
		go.AddComponent<GAAnalytics>();
		AchievementManager m = go.AddComponent<AchievementManager>();
		Set(m, "numberAchievement", number);
		Set(m, "resetOnFirstScene", reset);
		go.SetActive(true);
		Host.RunFrames(1);
		return m;
	}

	[Fact]
	public void AFirstAchievementIsSentOnceAndCountedAndEventsNameTheirObject()
	{
		Manager(3, true);
		GameObject obj = Make("obj", Make("child", Make("root")));
		obj.transform.position = new Vector3(1, 2, 3);

		AchievementManager.Instance.RegisterAchievement("star", AchievementCategory.BOOK, obj);
		AchievementManager.Instance.RegisterEvent(AchievementCategory.GAME, AchievementSubcategory.CLICK, obj);

		// An achievement is sent as CATEGORY:ACHIEVEMENT:name, a click as CATEGORY:SUBCATEGORY:
		// followed by the object's path from the root joined with ->, each with value 0 and the
		// position.
		Assert.Equal(new[] { "BOOK:ACHIEVEMENT:star|0|" + obj.transform.position, "GAME:CLICK:root->child->obj|0|" + obj.transform.position },
			GA.API.Design.events);
		// Only the achievement counts: one of three done, two left.
		Assert.Equal(1, AchievementManager.Instance.GetCompletedAchievement());
		Assert.Equal(2, AchievementManager.Instance.GetRemainsAchievement());
		Assert.Equal(3, AchievementManager.Instance.GetTotalAchievement());
	}

	[Fact]
	public void RepeatsAreCountedNotSentAndTheFirstSceneResetsTheKeptManager()
	{
		foreach (bool reset in new[] { true, false })
		{
			Host.Reset();
			Host.SetLevels("Page", "Menu");
			AchievementManager m = Manager(1, reset);
			m.RegisterAchievement("a", AchievementCategory.GAME, new Vector3());
			m.RegisterAchievement("a", AchievementCategory.GAME, new Vector3());
			m.RegisterAchievement("b", AchievementCategory.GAME, new Vector3());
			// Repeating a counts it but sends nothing, so three calls give two events; with a
			// total of one, remains reads 0.
			Assert.Equal(2, GA.API.Design.events.Count);
			Assert.Equal(0, m.GetRemainsAchievement());
			m.LogAchievements();
			Assert.Contains("a(2) \nb(1) \n", log.ToString());

			// The manager survives both loads; only with reset on are the counts cleared once Menu
			// has loaded, and then a is new again and is sent a third time.
			Application.LoadLevel("Page");
			Assert.Equal(2, m.GetCompletedAchievement());
			Application.LoadLevel("Menu");
			Assert.Same(m, AchievementManager.Instance);
			Assert.Equal(reset ? 0 : 2, m.GetCompletedAchievement());
			m.RegisterAchievement("a", AchievementCategory.GAME, new Vector3());
			Assert.Equal(reset ? 3 : 2, GA.API.Design.events.Count);
		}
	}
}
