/*
 * Tests for page-change buttons that load a Menu level and three page levels. The constructor
 * registers the levels in order and gives each one a builder: Menu gets a reading button for user
 * index 0, and each page gets a level-saving object plus a "next" button with a scene offset of 1.
 * Each test loads a level, runs frames so the new scene starts, taps a button and checks
 * `Application.loadedLevelName`. The third test also checks the users' levels stored by `Book`.
 */
using System.IO;
using UnityEngine;
using Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.View.Button;
using Velrania.Lib.View.Hub;
using Xunit;
using XmlBookReader = System.Xml.Serialization.XmlSerializer;

/// <summary>Page buttons, the scene change, the saved level of the current user.</summary>
public class PageChangeTests : EngineTest
{
	public PageChangeTests()
	{
		Host.SetLevels("Menu", "page1", "page2", "page3");
		Host.SetLevelBuilder("Menu", () => Button<SetCurrentUserWithIndex>("reading0"));
		foreach (string page in new[] { "page1", "page2", "page3" })
		{
			Host.SetLevelBuilder(page, () =>
			{
				Make("saver").AddComponent<SaveCurrentLevel>();
				// An offset of 1 moves one level forward in `SetLevels` order, so "next" goes
				// page1 → page2 → page3.
				Button<ButtonChangePage>("next").SetFollowingScene(1);
			});
		}
	}

	/// <summary>
	/// Gives the button a `BoxCollider2D` as well as its component, like every tapped object in
	/// these tests.
	/// </summary>
	static T Button<T>(string name) where T : MonoBehaviour
	{
		GameObject go = Make(name);
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Three frames are enough for a tapped change to finish, so the returned name is the level the
	/// tap ended on.
	/// </summary>
	static string TapAndRun(string button)
	{
		Host.Tap(GameObject.Find(button));
		Host.RunFrames(3);
		return Application.loadedLevelName;
	}

	[Fact]
	public void APageButtonLoadsTheNextPageAndTapsDuringTheChangeAreIgnored()
	{
		Application.LoadLevel("page1");
		Host.RunFrames(3);
		Host.Tap(GameObject.Find("next"));
		// Only one frame runs, so page2 is loaded but its button has not started yet.
		Host.RunFrames(1);
		Assert.Equal("page2", Application.loadedLevelName);

		// page2 has not started yet: its button ignores the tap.
		Assert.Equal("page2", TapAndRun("next"));
		// Now it has: the tap is taken.
		Assert.Equal("page3", TapAndRun("next"));
	}

	[Fact]
	public void TheTargetRules()
	{
		Host.SetLevelBuilder("page1", () =>
		{
			ButtonChangePage both = Button<ButtonChangePage>("both");
			Set(both, "sceneToChangeStr", "page3");
			Set(both, "sceneToChangeInt", 1);
			ConditionalButtonChangePage cond = Button<ConditionalButtonChangePage>("cond");
			cond.myCondition = (int)ConditionType.JAI_TOUS_LES_ITEMS;
			cond.sceneToChangeIfFalse = "page2";
			cond.sceneToChangeIfTrue = "page3";
			Button<ButtonLoadPageHome>("home");
			Button<ButtonLoadPageHomeBundle>("bundle");
		});
		Application.LoadLevel("page1");
		Host.RunFrames(3);
		// The name wins over the offset.
		Assert.Equal("page3", TapAndRun("both"));

		User user = Book.RecoverBook().CurrentUser;
		// With nine items `JAI_TOUS_LES_ITEMS` is false and "cond" goes to page2; the tenth item
		// makes it true and it goes to page3.
		for (int i = 0; i < 9; i++) user.AddItem(new Item("item" + i));
		Application.LoadLevel("page1");
		Host.RunFrames(3);
		Assert.Equal("page2", TapAndRun("cond"));
		user.AddItem(new Item("item9"));
		Application.LoadLevel("page1");
		Host.RunFrames(3);
		Assert.Equal("page3", TapAndRun("cond"));

		// Right after a load the change is still running: Home waits, the Bundle variant does not.
		Application.LoadLevel("page1");
		// No frames run after `LoadLevel`, so this first tap comes while the change is still
		// running; `TapAndRun`'s frames let it finish, so the second tap reaches Menu.
		Assert.Equal("page1", TapAndRun("home"));
		Assert.Equal("Menu", TapAndRun("home"));
		Application.LoadLevel("page1");
		Assert.Equal("Menu", TapAndRun("bundle"));
	}

	[Fact]
	public void AReadingTapLoadsItsUserLevelAndEachLoadSavesTheCurrentUsersLevel()
	{
		Book book = Book.RecoverBook();
		book.AddUser(new User("Ann") { level = "page2" });
		book.AddUser(new User("Bob") { level = "page1" });
		Book.SaveBook(book);
		Application.LoadLevel("Menu");
		Host.RunFrames(1);

		// No frames run before the asserts: the tap loads Ann's saved level (index 0) at once and
		// makes her the current user.
		Host.Tap(GameObject.Find("reading0"));
		Assert.Equal("page2", Application.loadedLevelName);
		Assert.Equal("Ann", Book.RecoverBook().CurrentUser.name);

		Host.RunFrames(3);
		Assert.Equal("page3", TapAndRun("next"));
		Book saved;
		// Reads the saved file straight from disk: Ann's level moved on to page3 with her reading,
		// and Bob's stays page1.
		using (FileStream file = File.OpenRead(Path.Combine(Application.persistentDataPath, "book.data.xml")))
			saved = (Book)new XmlBookReader(typeof(Book)).Deserialize(file);
		Assert.Equal("page3", ((User)saved.users[0]).level);
		Assert.Equal("page1", ((User)saved.users[1]).level);
	}
}
