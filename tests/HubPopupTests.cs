using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Model.FormManager;
using Velrania.Lib.View.Button;
using Velrania.Lib.View.Effect.Form;
using Velrania.Lib.View.Hub;
using Velrania.Lib.View.Popup;
using Xunit;
using EventType = Velrania.Lib.Model.EventManager.EventType;

/// <summary>The user form, the inventory, the life bar, the popups.</summary>
public class HubPopupTests : EngineTest
{
	static string BookFile { get { return Path.Combine(Application.persistentDataPath, "book.data.xml"); } }

	/// <summary>
	/// Load reads the file again, so these checks see what was saved, not the objects in memory.
	/// </summary>
	static Book Saved() { return (Book)DataManager.Instance.Load("VelraniaBook"); }

	static User SavedUser(string name) { return Saved().SearchUser(name); }

	static void Tap(string name) { Host.Tap(GameObject.Find(name)); }

	static string Shown(string parent)
	{
		// The names of the direct children whose renderer is enabled, joined by spaces.
		return string.Join(" ", GameObject.Find(parent).transform.Cast<Transform>().Where(t => t.renderer.enabled).Select(t => t.name));
	}

	static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

	/// <summary>A saved user, made current.</summary>
	static User AddUser(string name, int lives, params string[] items)
	{
		Book book = Book.RecoverBook();
		User user = new User(name) { lives = lives, level = "1" };
		foreach (string item in items) user.AddItem(new Item(item));
		book.AddUser(user);
		Book.SaveBook(book);
		book.CurrentUser = user;
		return user;
	}

	/// <summary>An inactive object (its components wake when activated), with a box collider if asked.</summary>
	static GameObject Off(string name, GameObject parent = null, bool collider = false)
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		if (collider) go.AddComponent<BoxCollider2D>();
		return go;
	}

	static GameObject Sprites(string name, GameObject parent, params string[] children)
	{
		GameObject go = Off(name, parent);
		foreach (string child in children) Make(child, go).AddComponent<SpriteRenderer>();
		return go;
	}

	static InventoryCountLabel Label(string name, GameObject parent = null)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<TextMesh>();
		return go.AddComponent<InventoryCountLabel>();
	}

	static void FormButton(string name, string id, string value, bool enableOnMale = false)
	{
		// The collider is added while the object is inactive, so ButtonForm finds it when it
		// wakes.
		GameObject go = Off(name, null, true);
		Set(Set(go.AddComponent<ButtonForm>(), "dataID", id), "value", value);
		if (enableOnMale) Set(Set(go.AddComponent<EnableOnReceiveData>(), "dataID", "User.male"), "value", "male");
		go.SetActive(true);
	}

	static void BuildForm()
	{
		Make("form").AddComponent<CreateUserForm>();
		FormButton("name", "User.name", "Alice");
		FormButton("male", "User.male", "male");
		FormButton("female", "User.male", "female");
		FormButton("save", "User.save", "", true);
		foreach (SystemLanguage lang in new[] { SystemLanguage.English, SystemLanguage.French })
		{
			GameObject boy = Off("boy" + lang);
			boy.AddComponent<SpriteRenderer>();
			Set(Set(Set(boy.AddComponent<AppearOnReceiveData>(), "dataID", "User.male"), "value", "male"), "lang", lang);
			boy.SetActive(true);
		}
		Host.RunFrames(1);
	}

	[Fact]
	public void FormButtonsCreateSaveAndSelectTheUser()
	{
		AddUser("Bob", 1);
		// The new user takes the book's current language, as the assertions below show.
		Book.RecoverBook().CurrentLanguage = SystemLanguage.German;
		BuildForm();
		Collider2D save = GameObject.Find("save").GetComponent<Collider2D>();
		Renderer boy = GameObject.Find("boyEnglish").renderer, boyFr = GameObject.Find("boyFrench").renderer;
		Assert.False(save.enabled || boy.enabled || boyFr.enabled);

		Tap("name");
		Tap("female");
		Assert.False(save.enabled || boy.enabled);
		Tap("male");
		Assert.True(save.enabled && boy.enabled);
		Assert.False(boyFr.enabled);
		// Once enabled, the save button stays on after switching back to female, while the boy
		// sprite hides again.
		Tap("female");
		Assert.False(boy.enabled);
		Assert.True(save.enabled);
		Tap("male");
		Tap("save");

		// The new user is appended after the existing ones, with 3 lives and level "1".
		Assert.Equal(new[] { "Bob", "Alice" }, Saved().users.Cast<User>().Select(u => u.name));
		User alice = SavedUser("Alice");
		Assert.True(alice.male);
		Assert.Equal(3, alice.lives);
		Assert.Equal("1", alice.level);
		Assert.Equal(SystemLanguage.German, alice.lang);
		Assert.Equal("Alice", Book.RecoverBook().CurrentUser.name);

		// the form edited and saved again makes another user
		Set(GameObject.Find("name").GetComponent<ButtonForm>(), "value", "Carol");
		Tap("name");
		Tap("save");
		Assert.Equal(new[] { "Bob", "Alice", "Carol" }, Saved().users.Cast<User>().Select(u => u.name));
	}

	[Fact]
	public void ASecondUserOfTheSameNameIsRefused()
	{
		AddUser("Alice", 1, "key");
		string file = File.ReadAllText(BookFile);
		BuildForm();
		Tap("name");
		Tap("male");
		Tap("save");

		// The duplicate is refused: the file stays byte for byte the same, and the current user
		// keeps its lives and items.
		Assert.Contains("already exists", log.ToString());
		Assert.Equal(file, File.ReadAllText(BookFile));
		Book book = Book.RecoverBook();
		Assert.Single(book.users);
		Assert.Equal(1, book.CurrentUser.lives);
		Assert.Single(book.CurrentUser.items);
	}

	/// <summary>An inventory with its count label, a life bar, and win, lose and game over buttons.</summary>
	static void BuildHub()
	{
		InventoryCountLabel count = Label("count");
		GameObject inventory = Sprites("inventory", null, "key", "map", "lamp");
		Set(inventory.AddComponent<Inventory>(), "countLabel", count);
		inventory.SetActive(true);
		foreach (string item in new[] { "map", "sword" })
			Set(Make("win-" + item).AddComponent<WinItemOnClick>(), "itemName", item).gameObject.AddComponent<BoxCollider2D>();
		GameObject bar = Sprites("bar", null, "life1", "life2", "life3");
		bar.AddComponent<LifeBar>();
		bar.SetActive(true);
		Make("lose").AddComponent<BoxCollider2D>().gameObject.AddComponent<LoseLifeOnClick>();
		Make("gameover").AddComponent<BoxCollider2D>().gameObject.AddComponent<GameOverOnClick>();
	}

	[Fact]
	public void InventoryShowsSavedItemsWinsItemsAndEmptiesOnGameOver()
	{
		AddUser("Bob", 3, "lamp");
		AddUser("Alice", 1, "key");
		BuildHub();
		// Alice was made current last, so her key shows, not Bob's lamp, even before any frame has
		// run.
		Assert.Equal("key", Shown("inventory"));
		Assert.Equal("1/10", Text("count"));
		Host.RunFrames(1);

		Tap("win-map");
		// Winning the same item twice adds it once.
		Tap("win-map");
		Assert.Equal("key map", Shown("inventory"));
		Assert.Equal("2/10", Text("count"));
		Assert.Equal(new[] { "key", "map" }, SavedUser("Alice").items.Cast<Item>().Select(i => i.name));

		// Game over empties the items and gives the user 3 lives again.
		Tap("gameover");
		Assert.Equal("", Shown("inventory"));
		Assert.Equal("0/10", Text("count"));
		User alice = SavedUser("Alice");
		Assert.Equal(3, alice.lives);
		Assert.Empty(alice.items);
	}

	[Fact]
	public void InventoryStateShowsEachSlotAndDropsTheDefaultUser()
	{
		// A new book's current user is DefaultUser. After the slots wake, that user has been
		// removed.
		Assert.Equal("DefaultUser", Book.RecoverBook().CurrentUser.name);
		AddUser("Alice", 2, "key", "map");
		for (int i = 0; i < 2; i++)
		{
			GameObject slot = Off("slot" + i);
			InventoryState state = slot.AddComponent<InventoryState>();
			state.indexUtilisateur = i;
			state.textField = Make("name" + i, slot).AddComponent<TextMesh>();
			state.lives = Sprites("lives" + i, slot, "life1", "life2", "life3");
			state.lives.SetActive(true);
			Set(state, "countLabel", Label("count" + i, slot));
			slot.SetActive(true);
		}
		Host.RunFrames(1);

		Assert.False(Book.RecoverBook().UserExists("DefaultUser"));
		Assert.Equal(new[] { "Alice", "life1 life2", "2/10" }, new[] { Text("name0"), Shown("lives0"), Text("count0") });
		// Slot 1 has no user: it shows "_", all three lives and 0/10.
		Assert.Equal(new[] { "_", "life1 life2 life3", "0/10" }, new[] { Text("name1"), Shown("lives1"), Text("count1") });
	}

	[Fact]
	public void LifeBarLosesALifePerTapAndGameOverGivesThreeAgain()
	{
		AddUser("Alice", 2);
		BuildHub();
		Host.RunFrames(1);
		Assert.Equal("life1 life2", Shown("bar"));

		Tap("lose");
		Assert.Equal("life1", Shown("bar"));
		Assert.Equal(1, SavedUser("Alice").lives);

		Tap("gameover");
		Assert.Equal("life1 life2 life3", Shown("bar"));
		Assert.Equal(3, SavedUser("Alice").lives);
	}

	[Fact]
	public void HubTapsBeyondTheRulesChangeNothing_UnknownItemAndLivesFloor()
	{
		AddUser("Alice", 1, "key");
		BuildHub();
		Host.RunFrames(1);
		string file = File.ReadAllText(BookFile);

		// "sword" has no sprite in the inventory, so winning it changes nothing, not even the
		// saved file.
		Tap("win-sword");
		Assert.Equal("key", Shown("inventory"));
		Assert.Equal("1/10", Text("count"));
		Assert.Single(Book.RecoverBook().CurrentUser.items);
		Assert.Equal(file, File.ReadAllText(BookFile));

		// Lives stop at 0; the second tap leaves them there.
		Tap("lose");
		Tap("lose");
		Assert.Equal("", Shown("bar"));
		Assert.Equal(0, Book.RecoverBook().CurrentUser.lives);
		Assert.Equal(0, SavedUser("Alice").lives);
	}

	/// <summary>A popup with a renderer, an animator and a close button child named name-close.</summary>
	static P Popup<P, C>(string name) where P : PopupBase where C : ClosePopupBase
	{
		GameObject go = Off(name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		P popup = go.AddComponent<P>();
		// The close button is woken with its popup already set, before the popup itself wakes.
		Set(Off(name + "-close", go, true).AddComponent<C>(), "popup", popup).gameObject.SetActive(true);
		go.SetActive(true);
		return popup;
	}

	static T Button<T>(string name) where T : Component { return Make(name).AddComponent<BoxCollider2D>().gameObject.AddComponent<T>(); }

	static PopupStatus Status(PopupBase popup) { return (PopupStatus)Get(popup, "status"); }

	static void OpenedThenClosed(PopupBase popup)
	{
		// The test sends the animation callbacks itself, in the order open finished, close tapped,
		// close finished.
		popup.gameObject.SendMessage("OnAnimationOpenFinish");
		Tap(popup.name + "-close");
		popup.gameObject.SendMessage("OnAnimationCloseFinish");
		Assert.Equal(PopupStatus.CLOSED, Status(popup));
	}

	static List<EventType> Listen(EventGroup group)
	{
		List<EventType> got = new List<EventType>();
		foreach (EventType type in new[] { EventType.POPUP_OPENING, EventType.POPUP_OPENED, EventType.POPUP_CLOSING, EventType.POPUP_CLOSED })
			EventManager.Instance.AddEventListener(type, ev => { got.Add(ev.Type); return true; }, group);
		return got;
	}

	static readonly EventType[] Cycle = { EventType.POPUP_OPENING, EventType.POPUP_OPENED, EventType.POPUP_CLOSING, EventType.POPUP_CLOSED };

	[Fact]
	public void APopupOpensAndClosesThroughItsAnimation()
	{
		List<EventType> popupEvents = Listen(EventGroup.POPUP_BASE), gameOverEvents = Listen(EventGroup.POPUP_GAMEOVER);
		PopupWin win = Popup<PopupWin, ClosePopupWin>("win");
		Button<OpenPopupWin>("open").popup = win;
		Host.RunFrames(1);
		Animator animator = win.GetComponent<Animator>();
		Collider2D close = GameObject.Find("win-close").GetComponent<Collider2D>();

		Tap("open");
		Assert.Equal(PopupStatus.OPENING, Status(win));
		Assert.Equal(1, animator.TriggerCount("appear"));
		Assert.Equal(new[] { EventType.POPUP_OPENING }, popupEvents);
		// The renderer stays off for two frames after the appear trigger and comes on in the
		// third.
		Host.RunFrames(2);
		Assert.False(win.renderer.enabled);
		Host.RunFrames(1);
		Assert.True(win.renderer.enabled);
		// The close collider is on only while the popup is OPENED.
		Assert.False(close.enabled);

		win.gameObject.SendMessage("OnAnimationOpenFinish");
		Assert.Equal(PopupStatus.OPENED, Status(win));
		Assert.True(close.enabled);

		Tap("win-close");
		Assert.Equal(PopupStatus.CLOSING, Status(win));
		Assert.Equal(1, animator.TriggerCount("disappear"));
		Assert.False(close.enabled);
		win.gameObject.SendMessage("OnAnimationCloseFinish");
		Assert.Equal(PopupStatus.CLOSED, Status(win));
		Assert.False(win.renderer.enabled);
		Assert.Equal(Cycle, popupEvents);
		Assert.Empty(gameOverEvents);
	}

	[Fact]
	public void LoseOpensWhileLivesRemainAndGameOverAtZero()
	{
		User alice = AddUser("Alice", 1);
		List<EventType> popupEvents = Listen(EventGroup.POPUP_BASE), gameOverEvents = Listen(EventGroup.POPUP_GAMEOVER);
		PopupLose lose = Popup<PopupLose, ClosePopupLoseLife>("lose");
		PopupGameOver over = Popup<PopupGameOver, ClosePopupGameOver>("over");
		OpenPopupLoseOrGameOver choose = Button<OpenPopupLoseOrGameOver>("choose");
		SwipeLoseOrGameover swipe = Make("swipe").AddComponent<SwipeLoseOrGameover>();
		choose.popupLose = swipe.popupLose = lose;
		choose.popupGameOver = swipe.popupGameOver = over;
		Host.RunFrames(1);

		Tap("choose");
		Assert.Equal(PopupStatus.OPENING, Status(lose));
		OpenedThenClosed(lose);
		// A right swipe leaves the closed popup alone. A left swipe opens the lose popup while
		// lives remain, and the game over popup once lives are 0.
		swipe.gameObject.SendMessage("OnSwipe", SwipeDirection.RIGHT);
		Assert.Equal(PopupStatus.CLOSED, Status(lose));
		swipe.gameObject.SendMessage("OnSwipe", SwipeDirection.LEFT);
		Assert.Equal(PopupStatus.OPENING, Status(lose));
		OpenedThenClosed(lose);
		Assert.Empty(gameOverEvents);

		alice.lives = 0;
		Tap("choose");
		Assert.Equal(PopupStatus.OPENING, Status(over));
		OpenedThenClosed(over);
		swipe.gameObject.SendMessage("OnSwipe", SwipeDirection.LEFT);
		Assert.Equal(PopupStatus.OPENING, Status(over));
		Assert.Equal(PopupStatus.CLOSED, Status(lose));
		// The game over popup also reaches the POPUP_BASE group. That makes popupEvents two lose
		// cycles, one game over cycle and one more opening.
		Assert.Equal(Cycle.Concat(new[] { EventType.POPUP_OPENING }), gameOverEvents);
		Assert.Equal(Cycle.Concat(Cycle).Concat(Cycle).Concat(new[] { EventType.POPUP_OPENING }), popupEvents);
	}

	[Fact]
	public void OnlyOnePopupAtATime()
	{
		PopupWin win = Popup<PopupWin, ClosePopupWin>("win");
		PopupLose lose = Popup<PopupLose, ClosePopupLoseLife>("lose");
		Button<OpenPopupWin>("open").popup = win;
		Button<OpenPopupLoseOrGameOver>("choose").popupLose = lose;
		Host.RunFrames(1);

		Tap("open");
		Tap("choose");
		// A second popup is refused while another is opening, and also while it is closing. It
		// opens only after OnAnimationCloseFinish.
		Assert.Equal(PopupStatus.CLOSED, Status(lose));
		Assert.Contains("Another popup is already opened", log.ToString());
		win.gameObject.SendMessage("OnAnimationOpenFinish");
		Tap("win-close");
		Tap("choose");
		Assert.Equal(PopupStatus.CLOSED, Status(lose));

		win.gameObject.SendMessage("OnAnimationCloseFinish");
		Tap("choose");
		Assert.Equal(PopupStatus.OPENING, Status(lose));
	}
}
