/*
 * Builds a form level and a hub level in code, registers both with Host, then drives them. It taps
 * the three form buttons, loads the hub, and taps two win buttons and the lose button. It then
 * prints the shown inventory items, the count label, the lives, the current user and the book file
 * on disk. The level builders set the components' private Inspector fields through reflection
 * before the components run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.Model.FormManager;
using Velrania.Lib.View.Button;
using Velrania.Lib.View.Hub;

/// <summary>
/// Plays the host for one small scene built as the editor would build it: a form level that creates a
/// user, then a hub level with an inventory and a life bar.
/// </summary>
static class Program
{
	/// <summary>
	/// Walks from the runtime type up through its bases, because with DeclaredOnly GetField sees
	/// only the fields of one type and the field may sit in a base class; an unknown field name
	/// sets nothing and raises nothing.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
	}

	static GameObject Button(string name)
	{
		GameObject go = new GameObject(name);
		// The collider gives each tappable object a box, 1 by 1 at its position by default.
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	static void BuildForm()
	{
		new GameObject("Form").AddComponent<CreateUserForm>();
		foreach (var (id, value) in new[] { ("User.name", "Alice"), ("User.male", "female"), ("User.save", "") })
		{
			ButtonForm button = Button(id).AddComponent<ButtonForm>();
			Set(button, "dataID", id);
			Set(button, "value", value);
		}
	}

	static void BuildHub()
	{
		GameObject label = new GameObject("Count");
		label.AddComponent<TextMesh>();
		InventoryCountLabel count = label.AddComponent<InventoryCountLabel>();
		GameObject inventory = new GameObject("Inventory");
		// The inventory stays inactive while its items and Inventory are added, so Inventory's
		// Awake runs only at SetActive(true), after countLabel is set and all three items exist.
		inventory.SetActive(false);
		foreach (string item in new[] { "key", "map", "lamp" })
		{
			GameObject child = new GameObject(item);
			child.AddComponent<SpriteRenderer>();
			child.transform.parent = inventory.transform;
		}
		Set(inventory.AddComponent<Inventory>(), "countLabel", count);
		inventory.SetActive(true);
		foreach (string item in new[] { "key", "map" })
			Set(Button("win-" + item).AddComponent<WinItemOnClick>(), "itemName", item);
		GameObject bar = new GameObject("LifeBar");
		for (int i = 1; i <= 3; i++)
		{
			GameObject life = new GameObject("life" + i);
			life.AddComponent<SpriteRenderer>();
			life.transform.parent = bar.transform;
		}
		// Added after its three lives are parented, so they already exist when its Awake runs.
		bar.AddComponent<LifeBar>();
		Button("lose").AddComponent<LoseLifeOnClick>();
	}

	static string Shown(string parent)
	{
		// Joins, with spaces, the names of the direct children whose renderer is enabled, e.g.
		// "key lamp" when only map is hidden.
		return string.Join(" ", GameObject.Find(parent).transform.Cast<Transform>().Where(t => t.renderer.enabled).Select(t => t.name));
	}

	static void Main()
	{
		Host.Reset();
		Host.SetLevels("form", "hub");
		Host.SetLevelBuilder("form", BuildForm);
		Host.SetLevelBuilder("hub", BuildHub);
		Console.WriteLine("Saved files in " + Application.persistentDataPath);

		Application.LoadLevel("form");
		// TransitionManager sends TRANSITION_AFTER_SCENE_CHANGE one frame after a level starts, so
		// two frames pass before the first tap.
		Host.RunFrames(2);
		// Taps in this order, so User.save comes after both value buttons.
		foreach (string b in new[] { "User.name", "User.male", "User.save" }) Host.Tap(GameObject.Find(b));

		Application.LoadLevel("hub");
		Host.RunFrames(2);
		Console.WriteLine("Items shown: [" + Shown("Inventory") + "], label " + GameObject.Find("Count").GetComponent<TextMesh>().text);
		Host.Tap(GameObject.Find("win-key"));
		Host.Tap(GameObject.Find("win-map"));
		Host.Tap(GameObject.Find("lose"));
		Host.RunFrames(2);
		Console.WriteLine("Items shown: [" + Shown("Inventory") + "], label " + GameObject.Find("Count").GetComponent<TextMesh>().text);
		Console.WriteLine("Lives shown: [" + Shown("LifeBar") + "]");
		Console.WriteLine("Current user: " + Book.RecoverBook().CurrentUser.name);
		// Prints book.data.xml as it lies under persistentDataPath.
		Console.WriteLine(File.ReadAllText(Path.Combine(Application.persistentDataPath, "book.data.xml")));
	}
}
