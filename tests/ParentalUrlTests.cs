/*
 * Tests for the parental gate popup and for the link buttons. The constructor builds an inactive
 * popup template with two number labels, an input, a "lost" sprite and a close button. It
 * registers the template as the parental-control prefab and records the data of each
 * `PARENTALCONTROL_VALIDATE` event in `answers`. Tests create buttons with `Button`, tap them and
 * answer with `Answer`, which reads the sum from the popup. They then check `answers`, whether the
 * colliders are enabled and the URLs in `Application.openedURLs`. Each test sets
 * `Application.platform`, the device model or `PlayerPrefs` itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using Velrania.Lib.View.Button;
using Velrania.Lib.View.ParentalControl;
using Xunit;
using EventType = Velrania.Lib.Model.EventManager.EventType;

/// <summary>The parental gate and its buttons; the link buttons.</summary>
public class ParentalUrlTests : EngineTest
{
	/// <summary>
	/// Holds the data of each validate event in order, "valid" or "notValid" in these tests.
	/// </summary>
	readonly List<string> answers = new List<string>();

	public ParentalUrlTests()
	{
		GameObject popup = Make("ParentalControl");
		// The template stays inactive, and `FindObjectOfType` skips inactive objects, so `Popup`
		// finds only a spawned popup and returns null once it is gone.
		popup.SetActive(false);
		ParentalControl pc = popup.AddComponent<ParentalControl>();
		pc.nb1 = Make("nb1", popup).AddComponent<UILabel>();
		pc.nb2 = Make("nb2", popup).AddComponent<UILabel>();
		pc.result = Make("result", popup).AddComponent<UIInput>();
		pc.lost = Make("lost", popup).AddComponent<UI2DSprite>();
		GameObject close = Make("close", popup);
		close.AddComponent<BoxCollider2D>();
		close.AddComponent<ButtonCloseParentalControl>();
		Host.RegisterPrefab(Config.PREFAB_CONTROLE_PARENTAL, popup);
		EventManager.Instance.AddEventListener(EventType.PARENTALCONTROL_VALIDATE, ev => { answers.Add((string)ev.Data); return true; });
	}

	/// <summary>A tappable scene object with a component given its Inspector values before Awake.</summary>
	static GameObject Button<T>(Action<T> inspector) where T : Component
	{
		GameObject go = Make(typeof(T).Name);
		// On an inactive object `Awake` waits until `SetActive(true)`, so the inspector values are
		// in place when it runs.
		go.SetActive(false);
		go.AddComponent<BoxCollider2D>();
		inspector(go.AddComponent<T>());
		go.SetActive(true);
		return go;
	}

	static ParentalControl Popup() { return UnityEngine.Object.FindObjectOfType<ParentalControl>(); }

	/// <summary>
	/// While the popup is open the tests expect every collider, not only the tapped button's, to be
	/// disabled.
	/// </summary>
	static bool Tappable(GameObject go) { return go.GetComponent<BoxCollider2D>().enabled; }

	/// <summary>Types the sum of the popup's numbers (or a wrong one) and presses OK.</summary>
	static void Answer(bool right)
	{
		ParentalControl pc = Popup();
		// For example, with labels "3" and "4" a right answer types "7" and a wrong one types "8".
		int sum = int.Parse(pc.nb1.text) + int.Parse(pc.nb2.text);
		pc.result.value = (right ? sum : sum + 1).ToString();
		pc.Validate();
	}

	static URLParameter Links(SystemLanguage lang)
	{
		string l = lang.ToString();
		// Each link is the language name plus the platform, such as "English-apple", so one opened
		// URL shows both choices.
		return new URLParameter { lang = lang, urlApple = l + "-apple", urlAndroid = l + "-android", urlKindle = l + "-kindle", urlWp8 = l + "-wp8" };
	}

	[Fact]
	public void TheRightAnswerLetsTheBuyButtonOpenItsStoreLink()
	{
		Application.platform = RuntimePlatform.Android;
		GameObject other = Make("other").AddComponent<BoxCollider2D>().gameObject;
		// With the platform set to Android and no Kindle model patterns, the button picks its
		// android link.
		GameObject buy = Button<ButtonBuyWithParentalControl>(b => { b.urlAndroid = "android"; b.urlKindle = "kindle"; b.expressionRegularForKindleModel = new string[0]; });
		Host.RunFrames(1);

		Host.Tap(buy);
		Assert.NotNull(Popup());
		Assert.False(Tappable(buy) || Tappable(other));
		Assert.Empty(Application.openedURLs);

		Answer(true);
		Assert.Equal(new[] { "valid" }, answers);
		Assert.Null(Popup());
		Assert.True(Tappable(buy) && Tappable(other));
		Assert.Equal(new[] { "android" }, Application.openedURLs);
	}

	[Fact]
	public void AWrongAnswerOrClosingOpensNothingAndOnlyTheAnsweredButtonActs()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		GameObject url = Button<ButtonUrlWithParentalControl>(b => Set(b, "url", "http://127.0.0.1/page"));
		GameObject device = Button<ButtonURLByDeviceWithParentalControl>(b => b.arrayURLByLang = new[] { Links(SystemLanguage.English) });
		Host.RunFrames(1);

		Host.Tap(url);
		Assert.False(Popup().lost.enabled);
		Answer(false);
		Assert.True(Popup().lost.enabled);
		// After a wrong answer the popup stays for at least 0.9 s and is gone by 1.1 s, and only
		// then is "notValid" sent.
		Host.RunSeconds(0.9f);
		Assert.NotNull(Popup());
		Assert.Empty(answers);
		Host.RunSeconds(0.2f);
		Assert.Null(Popup());
		Assert.Equal(new[] { "notValid" }, answers);
		Assert.True(Tappable(url) && Tappable(device));

		Host.Tap(device);
		// Closing the popup also sends "notValid" and enables the colliders again.
		Host.Tap(Popup().transform.Find("close").gameObject);
		Assert.Null(Popup());
		Assert.Equal(new[] { "notValid", "notValid" }, answers);
		Assert.True(Tappable(url) && Tappable(device));
		// One frame is run to show that closing does not open a URL later either.
		Host.RunFrames(1);
		Assert.Empty(Application.openedURLs);

		Host.Tap(device);
		Answer(true);
		// The device button's link shows only after a frame, while the plain URL button opens at
		// once after `Answer`.
		Host.RunFrames(1);
		Assert.Equal(new[] { "English-apple" }, Application.openedURLs);
		Host.Tap(url);
		Answer(true);
		Assert.Equal(new[] { "English-apple", "http://127.0.0.1/page" }, Application.openedURLs);
	}

	[Fact]
	public void ThePageButtonChangesPageOnlyAfterTheRightAnswer()
	{
		GameObject next = null;
		Host.SetLevels("cover", "page1");
		// An offset of 1 from cover is page1.
		Host.SetLevelBuilder("cover", () => next = Button<ButtonChangePageWithParentalControl>(b => Set(b, "sceneToChangeInt", 1)));
		Application.LoadLevel("cover");
		Host.RunFrames(3);

		Host.Tap(next);
		Host.Tap(Popup().transform.Find("close").gameObject);
		Host.RunFrames(3);
		Assert.Equal("cover", Application.loadedLevelName);

		Host.Tap(next);
		Answer(true);
		Host.RunFrames(3);
		Assert.Equal("page1", Application.loadedLevelName);
	}

	[Fact]
	public void TheUrlButtonOpensItsUrlAndAnEmptyOneNothing()
	{
		Host.Tap(Button<ButtonUrl>(b => Set(b, "url", "http://127.0.0.1/site")));
		// An empty URL opens nothing.
		Host.Tap(Button<ButtonUrl>(b => Set(b, "url", "")));
		Assert.Equal(new[] { "http://127.0.0.1/site" }, Application.openedURLs);
	}

	[Fact]
	public void TheDeviceButtonOpensThePlatformsLink()
	{
		GameObject button = Button<ButtonURLByDevice>(b => b.arrayURLByLang = new[] { Links(SystemLanguage.English) });
		// Each case gives a platform, a device model and the link suffix expected. Windows gets
		// android, OSX gets apple and MetroPlayerARM gets wp8. On Android the model decides:
		// "Pixel" gets android and "KFTHWI" gets kindle.
		var cases = new[] {
			(RuntimePlatform.WindowsPlayer, "PC", "android"), (RuntimePlatform.Android, "Pixel", "android"),
			(RuntimePlatform.Android, "KFTHWI", "kindle"), (RuntimePlatform.IPhonePlayer, "iPhone", "apple"),
			(RuntimePlatform.OSXPlayer, "Mac", "apple"), (RuntimePlatform.MetroPlayerARM, "PC", "wp8"),
			(RuntimePlatform.WP8Player, "Phone", "wp8") };
		foreach (var (platform, model, link) in cases)
		{
			Application.platform = platform;
			SystemInfo.deviceModel = model;
			// Clearing the list means each case sees only its own URL.
			Application.openedURLs.Clear();
			Host.Tap(button);
			Assert.Equal(new[] { "English-" + link }, Application.openedURLs);
		}
	}

	[Fact]
	public void TheLinkIsInTheCurrentLanguageElseEnglishElseTheFirstEntry()
	{
		Application.platform = RuntimePlatform.Android;
		GameObject both = Button<ButtonURLByDevice>(b => b.arrayURLByLang = new[] { Links(SystemLanguage.French), Links(SystemLanguage.English) });
		GameObject noEnglish = Button<ButtonURLByDevice>(b => b.arrayURLByLang = new[] { Links(SystemLanguage.Spanish), Links(SystemLanguage.French) });

		// French matches the French entry. German has no entry, so `both` falls back to English,
		// and `noEnglish` falls back to its first entry, Spanish.
		PlayerPrefs.SetString(Config.PLAYER_PREF_LANG, "French");
		Host.Tap(both);
		PlayerPrefs.SetString(Config.PLAYER_PREF_LANG, "German");
		Host.Tap(both);
		Host.Tap(noEnglish);
		Assert.Equal(new[] { "French-android", "English-android", "Spanish-android" }, Application.openedURLs);
	}
}
