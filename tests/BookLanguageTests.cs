/*
 * Checks the Book model that DataManager keeps under VelraniaBook: its users and their items, the
 * current user, the saved copy, and the language kept in PlayerPrefs. Tap-driven buttons change
 * the book, and the tests read back the saved copy, so each assertion shows the change was both
 * made and stored.
 */
using UnityEngine;
using Velrania.Lib.LanguageManager;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using Velrania.Lib.View.Button;
using Xunit;
using EventType = Velrania.Lib.Model.EventManager.EventType;

/// <summary>The saved book and users, the language.</summary>
public class BookLanguageTests : EngineTest
{
	/// <summary>
	/// Reads the stored book rather than the in-memory one, so only what has been saved is seen.
	/// </summary>
	static Book Saved() { return (Book)DataManager.Instance.Load("VelraniaBook"); }

	static T Button<T>(string name) where T : MonoBehaviour
	{
		GameObject go = Make(name);
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent<T>();
	}

	[Fact]
	public void TapsSetTheCurrentUserAndDeleteAUser()
	{
		Book book = Book.RecoverBook();
		foreach (string n in new[] { "Ann", "Bob", "Cid" }) book.AddUser(new User(n));
		// SetCurrentUser picks Bob by name and DeleteUserByIndex removes index 0, Ann; both need
		// the collider to receive taps.
		Button<SetCurrentUser>("set").userName = "Bob";
		Button<DeleteUserByIndex>("delete").indexUtilisateur = 0;
		Host.RunFrames(1);

		Host.Tap(GameObject.Find("set"));
		Assert.Equal("Bob", Book.RecoverBook().CurrentUser.name);
		// Choosing a user saves the book with all three users still in it.
		Assert.Equal(3, Saved().users.Count);

		Host.Tap(GameObject.Find("delete"));
		Book saved = Saved();
		Assert.Equal(new[] { "Bob", "Cid" }, new[] { ((User)saved.users[0]).name, ((User)saved.users[1]).name });
	}

	[Fact]
	public void TheBookKeepsItsUsersAndFollowsTheCurrentRules()
	{
		Book book = Book.RecoverBook();
		// A fresh book holds a single user, DefaultUser, and its language follows the system
		// language until it is set.
		Assert.Equal("DefaultUser", book.CurrentUser.name);
		Assert.Single(book.users);
		Application.systemLanguage = SystemLanguage.German;
		Assert.Equal(SystemLanguage.German, book.CurrentLanguage);

		User ann = new User("Ann") { level = "castle", lives = 2, male = true };
		ann.AddItem(new Item("key"));
		book.AddUser(ann);
		book.AddUser(new User("Bob"));
		book.CurrentLanguage = SystemLanguage.French;
		Book.SaveBook(book);
		Book saved = Saved();
		User a = saved.SearchUser("Ann");
		Assert.Equal("castle", a.level);
		Assert.Equal(2, a.lives);
		Assert.True(a.male);
		Assert.True(a.ItemExists(new Item("key")));
		Assert.Equal(SystemLanguage.French, saved.CurrentLanguage);
		// Bob was added last, and the saved book reports him as current.
		Assert.Equal("Bob", saved.CurrentUser.name);
	}

	[Fact]
	public void UserAndItemListsFollowTheirComments()
	{
		Book book = new Book();
		book.AddUser(new User("Ann") { level = "1" });
		book.AddUser(new User("Bob"));
		// Inserting a name already present drops the old entry and appends the new one: the count
		// stays 2 and Ann, now at level 2, sits at index 1.
		book.InsertUser(new User("Ann") { level = "2" });
		Assert.Equal(2, book.users.Count);
		Assert.Equal("2", book.SearchUserByIndex(1).level);
		Assert.True(book.UserExists("Bob"));
		Assert.True(book.UserExists(new User("Ann")));
		Assert.Null(book.SearchUser("Cid"));
		Assert.Null(book.SearchUserByIndex(2));
		book.DeleteUser(new User("Bob"));
		Assert.False(book.UserExists("Bob"));

		User u = new User("Ann") { lang = SystemLanguage.French, male = true, lives = 1, level = "3" };
		u.AddItem(new Item("a"));
		u.AddItem(new Item("b"));
		// Items behave like users: a is dropped and appended again after b, so it ends at index 1.
		u.InsertItem(new Item("a"));
		Assert.Equal("a", ((Item)u.items[1]).name);
		Assert.Equal(2, u.items.Count);
		u.DeleteItem(new Item("a"));
		Assert.False(u.ItemExists(new Item("a")));
		// Reset keeps name, language and gender but sets three lives, no items and an empty level.
		u.Reset();
		Assert.Equal(new object[] { 3, 0, "", "Ann", SystemLanguage.French, true }, new object[] { u.lives, u.items.Count, u.level, u.name, u.lang, u.male });
	}

	[Fact]
	public void ButtonSetLanguageStoresSendsAndShowsTheLanguage()
	{
		// Three child sprites are wired to imageFr, imageEn and imageCn while the object is
		// inactive; the Chinese system language then shows imageCn.
		GameObject img = Make("image");
		img.SetActive(false);
		MultilingualImage mi = img.AddComponent<MultilingualImage>();
		foreach (string f in new[] { "imageFr", "imageEn", "imageCn" })
		{
			GameObject child = Make(f, img);
			child.AddComponent<SpriteRenderer>();
			Set(mi, f, child.transform);
		}
		img.SetActive(true);
		Set(Button<ButtonSetLanguage>("fr"), "lang", SystemLanguage.French);
		Set(Button<ButtonSetLanguage>("de"), "lang", SystemLanguage.German);
		object sent = null;
		EventManager.Instance.AddEventListener(EventType.LANG_CHANGE, ev => (sent = ev.Data) != null);
		Application.systemLanguage = SystemLanguage.Chinese;
		Host.RunFrames(1);
		Assert.True(mi.imageCn.renderer.enabled);
		Assert.False(mi.imageEn.renderer.enabled);

		// Tapping fr stores French in PlayerPrefs and in the saved book and sends it with
		// LANG_CHANGE, which switches the image.
		Host.Tap(GameObject.Find("fr"));
		Assert.Equal("French", PlayerPrefs.GetString(Config.PLAYER_PREF_LANG));
		Assert.Equal(SystemLanguage.French, Saved().CurrentLanguage);
		Assert.Equal(SystemLanguage.French, sent);
		Assert.True(mi.imageFr.renderer.enabled);
		Assert.False(mi.imageCn.renderer.enabled);

		// German has no image of its own, so the English one shows.
		Host.Tap(GameObject.Find("de"));
		Assert.True(mi.imageEn.renderer.enabled);
		Assert.False(mi.imageFr.renderer.enabled);
	}

	[Fact]
	public void GetCurrentLanguageStoresADefaultAndSetFromCopiesAKey()
	{
		// An unknown system language makes French the stored default, and that stored value wins
		// over a later German system language.
		Application.systemLanguage = SystemLanguage.Unknown;
		Assert.Equal("French", Book.GetCurrentLanguage());
		Application.systemLanguage = SystemLanguage.German;
		Assert.Equal("French", PlayerPrefs.GetString(Config.PLAYER_PREF_LANG));
		// A key with nothing stored gives the system language; SetCurrentLanguageFrom copies
		// another key's value into the language key, first storing the system language under that
		// key when it is empty.
		Assert.Equal("German", Book.GetCurrentLanguage("other"));
		PlayerPrefs.SetString("other", "Spanish");
		Book.SetCurrentLanguageFrom("other");
		Assert.Equal("Spanish", Book.GetCurrentLanguage());
		Book.SetCurrentLanguageFrom("third");
		Assert.Equal("German", PlayerPrefs.GetString("third"));
		Assert.Equal("German", Book.GetCurrentLanguage());
	}
}
