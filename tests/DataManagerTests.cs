using System.IO;
using System.Xml;
using UnityEngine;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Model.LanguageManager;
using Velrania.Lib.View.Camera;
using Xunit;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

/// <summary>The data manager, the event test components, the settings and the camera.</summary>
public class DataManagerTests : EngineTest
{
	static DataManager DM { get { return DataManager.Instance; } }

	/// <summary>
	/// Every configuration built here has Book as its root type; without other arguments it is an
	/// XML file read from disk.
	/// </summary>
	static Configuration Conf(string url, ConfigurationFileType type = ConfigurationFileType.XML, bool resource = false)
	{
		return new Configuration { URL = url, rootType = typeof(Book), fileType = type, isResource = resource };
	}

	// The only test that may use GetExampleDM: its configuration is static.
	[Fact]
	public void TesterRoundTripsTheExampleBook()
	{
		Make("tester").AddComponent<Velrania.Lib.Model.DataManager.Tester>();
		Host.RunFrames(1);
		Assert.Contains("Book loaded = La chasse aux fantomes", log.ToString());
		Assert.Contains("User1 = Bob mountain", log.ToString());

		// Both calls return the shared DataManager instance, so building the example twice does
		// not make a second manager.
		Assert.Same(DM, DataConfExample.GetExampleDM());
		Assert.Same(DM, DataConfExample.GetExampleDM());
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "example.data.xml")));
		User bob = (User)((Book)DM.Load("example")).users[0];
		Assert.Equal(SystemLanguage.French, bob.lang);
		Assert.Equal("clue2", ((Item)bob.items[1]).name);
	}

	[Fact]
	public void XmlConfigurationRoundTripsOrGivesANewObject()
	{
		string path = Path.Combine(Application.persistentDataPath, "b.data.xml");
		DM.CreateConfiguration("b", Conf(path));
		Book book = new Book("my book");
		User kate = new User("Kate") { lang = SystemLanguage.German, lives = 2 };
		kate.AddItem(new Item("key"));
		book.AddUser(kate);
		DM.Persist("b", book);
		DM.Save("b");
		// Load reads a new object back from the file. GetOrLoadData below returns the object
		// handed to Persist, not this copy.
		Book read = (Book)DM.Load("b");
		Assert.NotSame(book, read);
		Assert.Equal("my book", read.name);
		User k = (User)read.users[0];
		Assert.Equal(SystemLanguage.German, k.lang);
		Assert.Equal(2, k.lives);
		Assert.Equal("key", ((Item)k.items[0]).name);
		Assert.Same(book, DM.GetOrLoadData("b"));

		// A configuration whose file does not exist gives a new, empty Book. That Book is kept as
		// the data, and the failed read is logged.
		DM.CreateConfiguration("missing", Conf(Path.Combine(Application.persistentDataPath, "none.data.xml")));
		Book fresh = (Book)DM.GetOrLoadData("missing");
		Assert.Empty(fresh.users);
		Assert.Same(fresh, DM.GetData("missing"));
		Assert.Contains("DataManager Load catch", log.ToString());
		// A truncated document also gives an empty Book instead of throwing.
		File.WriteAllText(path, "<Book><users>");
		Assert.Empty(((Book)DM.Load("b")).users);

		// Only names without a configuration throw, on load and on save alike.
		Assert.Throws<UnityException>(() => DM.Load("unknown"));
		Assert.Throws<UnityException>(() => DM.Save("unknown"));
	}

	[Fact]
	public void RawXmlAndTranslationConfigurationsReadFilesAndResources()
	{
		// For a resource the URL loses its extension. The save path puts the extension back under
		// Assets/Resources, and the load path keeps it only for files that are not resources.
		Configuration conf = Conf("book.data.xml", ConfigurationFileType.RAWXML, true);
		Assert.Equal("book.data", conf.URL);
		Assert.Equal(".xml", conf.Extension);
		Assert.Equal(Path.Combine("Assets", "Resources", "book.data.xml"), conf.GetSavePath());
		Assert.Equal("book.data", conf.GetLoadPath());
		conf.isResource = false;
		Assert.Equal("book.data.xml", conf.GetLoadPath());

		string raw = Path.Combine(Application.persistentDataPath, "raw.xml");
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<a><b>1</b></a>");
		DM.CreateConfiguration("raw", Conf(raw, ConfigurationFileType.RAWXML));
		DM.Persist("raw", doc);
		DM.Save("raw");
		Assert.Equal("1", ((XmlDocument)DM.Load("raw")).DocumentElement.InnerText);
		DM.CreateConfiguration("rawRes", Conf("Translation.data.xml", ConfigurationFileType.RAWXML, true));
		Assert.Equal("translations", ((XmlDocument)DM.Load("rawRes")).DocumentElement.Name);

		string tr = Path.Combine(Application.persistentDataPath, "tr.xml");
		File.WriteAllText(tr, "<translations><text key=\"k\"><French>oui</French><English>yes</English></text></translations>");
		DM.CreateConfiguration("tr", Conf(tr, ConfigurationFileType.TRANSLATION));
		LanguageManager lm = (LanguageManager)DM.Load("tr");
		Assert.Equal("oui", lm.GetText("k", "French"));
		Assert.Equal("yes", lm.GetText("k", "English"));
		// A TRANSLATION configuration can be read but not saved: Save throws IOException.
		DM.Persist("tr", lm);
		Assert.Throws<IOException>(() => DM.Save("tr"));
		DM.CreateConfiguration("trRes", Conf("Translation.data.xml", ConfigurationFileType.TRANSLATION, true));
		Assert.Equal("Au revoir !", ((LanguageManager)DM.Load("trRes")).GetText("bubble2", "French"));
		TextAsset asset = (TextAsset)Resources.Load("Translation.data", typeof(TextAsset));
		lm = (LanguageManager)new TranslationSerializerXml().Load(asset);
		Assert.Equal("Hello!", lm.GetText("bubble0", "English"));
	}

	[Fact]
	public void EventTesterLogsTest1OkAfterItsWait()
	{
		Make("tester").AddComponent<Velrania.Lib.Model.EventManager.Tester>();
		Host.RunSeconds(0.9f);
		Assert.DoesNotContain("test1 ok", log.ToString());
		Host.RunSeconds(0.2f);
		Assert.Contains("[EventTester] test1 ok", log.ToString());
	}

	[Fact]
	public void TestSendEventSendsItsTypeToItsGroup()
	{
		GameObject go = Make("sender");
		TestSendEvent send = go.AddComponent<TestSendEvent>();
		send.type = EventType.CLICKED;
		send.group = EventGroup.HUB;
		send.left = 100;
		send.top = 50;
		int form = 0, hub = 0;
		EventManager.Instance.AddEventListener(EventType.CLICKED, ev => ++form > 0, EventGroup.FORM);
		EventManager.Instance.AddEventListener(EventType.CLICKED, ev => ++hub > 0, EventGroup.HUB);
		Host.ClickGUI(300, 60);
		Host.RunFrames(1);
		Assert.Equal(0, hub);
		Host.ClickGUI(245, 75);
		Host.RunFrames(1);
		Assert.Equal(1, hub);
		send.Send();
		Assert.Equal(2, hub);
		Assert.Equal(0, form);
	}

	[Fact]
	public void CamerasFitTheSettingsBackgroundToTheScreen()
	{
		VelraniaProject p = VelraniaProject.RecoverSettings();
		Assert.Equal("My Book", p.nameProject);
		Assert.Equal(1536, p.heightBackground);

		GameObject go = Make("camera");
		// The object stays inactive while components are added, so Cameras wakes with its Camera
		// already present.
		go.SetActive(false);
		Camera cam = go.AddComponent<Camera>();
		go.AddComponent<Cameras>();
		go.SetActive(true);
		// 7.68 is the background height 1536 / 200. The 1920x1080 screen gives the smaller 5.76,
		// and the portrait 768x1024 screen gives 7.68 again.
		Assert.Equal(7.68f, cam.orthographicSize, 3);
		Screen.width = 1920;
		Screen.height = 1080;
		Host.RunFrames(1);
		Assert.Equal(5.76f, cam.orthographicSize, 3);
		Screen.width = 768;
		Screen.height = 1024;
		Host.RunFrames(1);
		Assert.Equal(7.68f, cam.orthographicSize, 3);
	}
}
