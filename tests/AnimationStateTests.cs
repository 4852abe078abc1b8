/*
 * Drives the library's event-, tap- and timer-driven view components through the host's frame loop
 * and checks what they visibly do: animator trigger counts, positions, material alpha, renderer
 * and collider enabled state, audio play counts and screen flags. Each test builds its components
 * on fresh objects, sometimes with the object inactive so the settings are in place when it wakes.
 * Events go straight into the event manager's singleton. Time moves in frames or seconds, so each
 * check lands just before or just after a threshold. Results are read from component fields,
 * through the Set and Get helpers, or through the host.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Velrania.Lib.Animation;
using Velrania.Lib.Interaction;
using Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.SoundAndTransitionManager;
using Velrania.Lib.UI;
using Velrania.Lib.View.Button;
using Velrania.Lib.View.Camera;
using Velrania.Lib.View.Character;
using Velrania.Lib.View.Effect.Animation;
using Velrania.Lib.View.Other;
using Xunit;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

/// <summary>Actions on events, animation triggers, moves, fades, sounds, images.</summary>
public class AnimationStateTests : EngineTest
{
	/// <summary>
	/// Counts every Act call, so the test sees how often the base class's type and group filter let
	/// an event through.
	/// </summary>
	class Acts : ActionOnEvent
	{
		public int count;
		public override void Act(Event ev) { count++; }
	}

	/// <summary>
	/// The same counter on the delayed base class; it rises only once the delay has run out.
	/// </summary>
	class Delayed : DelayActionOnEvent
	{
		public int count;
		public override void Act(Event ev) { count++; }
	}

	/// <summary>
	/// Adds the component while its object is inactive and runs the inspector callback before
	/// reactivating, so the fields are already set when the object becomes active again.
	/// </summary>
	static T Build<T>(string name, System.Action<T> inspector, GameObject parent = null) where T : Component
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		inspector(c);
		go.SetActive(true);
		return c;
	}

	/// <summary>
	/// Dispatches an event that carries only a type and a group number, straight to the manager
	/// singleton.
	/// </summary>
	static void Send(EventType type, int group) { EventManager.Instance.Dispatch(new Event(null, type, null, group)); }

	/// <summary>
	/// Builds a listener on the given group for the trigger "go", with an Animator beside it so the
	/// triggers it sets can be counted; once selects enableOnce.
	/// </summary>
	static Animator Catcher(int group, bool once)
	{
		CatchTriggerToAnim c = Make("catcher").AddComponent<CatchTriggerToAnim>();
		c.EVENT_GROUP = group;
		c.triggerName = "go";
		c.enableOnce = once;
		return c.gameObject.AddComponent<Animator>();
	}

	static Renderer Sprite(string name, GameObject parent) { return Make(name, parent).AddComponent<SpriteRenderer>(); }

	[Fact]
	public void ActionsOnEventActOnTheirTypeAndGroupAtOnceOrAfterTheDelay()
	{
		// All three listen for CLICKED on group 5; only later has a delay, of one second.
		Acts acts = Build<Acts>("acts", a => { a.groupSource = (EventGroup)5; a.eventTypeSource = EventType.CLICKED; });
		Delayed now = Build<Delayed>("now", d => { d.groupSource = (EventGroup)5; d.eventTypeSource = EventType.CLICKED; });
		Delayed later = Build<Delayed>("later", d => { d.groupSource = (EventGroup)5; d.eventTypeSource = EventType.CLICKED; d.delay = 1; });

		// A wrong group, then a wrong type: neither may reach any of the actions.
		Send(EventType.CLICKED, 6);
		Send(EventType.MESSAGE, 5);
		Assert.Equal(0, acts.count + now.count);
		Send(EventType.CLICKED, 5);
		Assert.Equal(1, acts.count);
		Assert.Equal(1, now.count);
		Assert.Equal(0, later.count);
		// 0.9 s is under the one-second delay, so later has not fired; the extra 0.2 s brings the
		// total to 1.1 s and it fires once.
		Host.RunSeconds(0.9f);
		Assert.Equal(0, later.count);
		Host.RunSeconds(0.2f);
		Assert.Equal(1, later.count);

		// After the destroy its count stays at 1, while now still counts an event sent to group 0,
		// which the test expects to reach the group-5 listener too.
		Object.Destroy(acts);
		Send(EventType.CLICKED, 0);
		Assert.Equal(1, acts.count);
		Assert.Equal(2, now.count);
	}

	[Fact]
	public void TapsAndTimersSetAnimatorTriggersOnlyOnceWithEnableOnce()
	{
		// ButtonPlayAnim sets its whichAnim trigger on the Animator of its own object; no collider
		// is added here, yet after one frame the test expects a trigger collider.
		ButtonPlayAnim play = Make("play").AddComponent<ButtonPlayAnim>();
		play.whichAnim = "open";
		Animator single = play.gameObject.AddComponent<Animator>();
		// The multi-anim button fires at group 7, so the catchers on 7 react and the one on 8 does
		// not.
		ButtonPlayMultiAnims multi = Set(Make("multi").AddComponent<ButtonPlayMultiAnims>(), "groupEventTarget", (EventGroup)7);
		multi.gameObject.AddComponent<BoxCollider2D>();
		Animator each = Catcher(7, false), once = Catcher(7, true), other = Catcher(8, false);
		Host.RunFrames(1);
		Assert.True(play.GetComponent<Collider2D>().isTrigger);

		// Two rounds of taps: open is set twice and the plain catcher fires twice, while the
		// enableOnce catcher stops after its first trigger.
		for (int i = 0; i < 2; i++)
		{
			Host.Tap(play.gameObject);
			Host.Tap(multi.gameObject);
			Host.RunFrames(1);
		}
		Assert.Equal(2, single.TriggerCount("open"));
		Assert.Equal(2, each.TriggerCount("go"));
		Assert.Equal(1, once.TriggerCount("go"));
		Assert.Equal(0, other.TriggerCount("go"));

		// A timer with a one-second duration fires at group 8 only, so other gets its first
		// trigger after the later RunSeconds and not at 0.9 s.
		Set(Make("timer").AddComponent<TimerLaunchAnimation>(), "duration", 1).GroupEventTarget = (EventGroup)8;
		Host.RunSeconds(0.9f);
		Assert.Equal(0, other.TriggerCount("go"));
		Host.RunSeconds(2);
		Assert.Equal(1, other.TriggerCount("go"));
	}

	[Fact]
	public void TimeControllerTriggersWhenTimeIsUpAndRestartsOnAStateChange()
	{
		GameObject go = Make("timed");
		Animator anim = go.AddComponent<Animator>();
		// TimeController watches the state hash; changing it later restarts the countdown.
		anim.stateInfo = new AnimatorStateInfo { nameHash = 1 };
		AnimatorTimer timer = Set(Set(new AnimatorTimer(), "label", "blink"), "minTime", 1f);
		Set(go.AddComponent<TimeController>(), "timers", new[] { timer });

		Host.RunSeconds(0.9f);
		Assert.Equal(0, anim.TriggerCount("blink"));
		Host.RunSeconds(0.2f);
		Assert.Equal(1, anim.TriggerCount("blink"));
		// Switching to state 2 at 1.1 s restarts the clock: 0.95 s later there is still only one
		// trigger and none queued, and by 1.15 s after the change the second one comes.
		anim.stateInfo = new AnimatorStateInfo { nameHash = 2 };
		Host.RunSeconds(0.95f);
		Assert.Equal(1, anim.TriggerCount("blink"));
		Assert.Empty(anim.pendingTriggers);
		Host.RunSeconds(0.2f);
		Assert.Equal(2, anim.TriggerCount("blink"));
	}

	[Fact]
	public void RandomControllerDrawsWithinMinAndMaxAtStartAndOnStateChanges()
	{
		GameObject go = Make("random");
		Animator anim = go.AddComponent<Animator>();
		AnimatorRandom pose = Set(Set(Set(new AnimatorRandom(), "label", "pose"), "min", 2), "max", 3);
		Set(go.AddComponent<RandomController>(), "randoms", new[] { pose });
		// Every frame changes the state hash, so a value is drawn each frame; with min 2 and max 3
		// over 60 draws the test expects both ends and nothing else, so max counts as included.
		HashSet<int> seen = new HashSet<int>();
		for (int i = 0; i < 60; i++)
		{
			anim.stateInfo = new AnimatorStateInfo { nameHash = i };
			Host.RunFrames(1);
			seen.Add(anim.GetInteger("pose"));
		}
		Assert.Equal(new HashSet<int> { 2, 3 }, seen);
	}

	[Fact]
	public void RandomMoveAroundStaysInItsRadiusOnItsAxisAndShuttlesInLinearMode()
	{
		// All four movers start at (5,5) with radius 1: free roams, onX and onY are locked to one
		// axis, and line shuttles on x.
		RandomMoveAround free = Make("free").AddComponent<RandomMoveAround>(), onX = Make("x").AddComponent<RandomMoveAround>();
		RandomMoveAround onY = Make("y").AddComponent<RandomMoveAround>(), line = Make("line").AddComponent<RandomMoveAround>();
		foreach (RandomMoveAround m in new[] { free, onX, onY, line })
		{
			m.transform.position = new Vector3(5, 5, 0);
			m.radiusSize = 1;
			m.speed = 10;
		}
		onX.limitToX = line.limitToX = line.linearMove = true;
		onY.limitToY = true;
		List<float> xs = new List<float>(), lineXs = new List<float>();
		// On every frame the three non-linear movers stay in the square 4..6 around the start, and
		// each axis-locked one keeps its other coordinate at exactly 5.
		for (int i = 0; i < 200; i++)
		{
			Host.RunFrames(1);
			foreach (RandomMoveAround m in new[] { free, onX, onY })
			{
				Assert.InRange(m.transform.position.x, 4, 6);
				Assert.InRange(m.transform.position.y, 4, 6);
			}
			Assert.Equal(5, onX.transform.position.y);
			Assert.Equal(5, onY.transform.position.x);
			xs.Add(free.transform.position.x);
			// Sampling only after frame 30 gives line time to reach both ends, so the smallest and
			// largest x it visits are checked against its stored start and end within 1e-4.
			if (i > 30) lineXs.Add(line.transform.position.x);
		}
		// More than 20 distinct x values over 200 frames shows the free mover keeps picking new
		// targets.
		Assert.True(xs.Distinct().Count() > 20);
		float a = ((Vector3)Get(line, "linearPositionStart")).x, b = ((Vector3)Get(line, "linearPositionEnd")).x;
		Assert.InRange(lineXs.Min(), System.Math.Min(a, b) - 1e-4f, System.Math.Min(a, b) + 1e-4f);
		Assert.InRange(lineXs.Max(), System.Math.Max(a, b) - 1e-4f, System.Math.Max(a, b) + 1e-4f);
	}

	[Fact]
	public void TranslateObjectsMovesWhileVisibleAndRestartsOnlyOnceSeen()
	{
		// Both start at (2,1) with bounds three wide; only hidden has an invisible renderer, so
		// only moving advances.
		TranslateObjects moving = Make("moving").AddComponent<TranslateObjects>(), hidden = Make("hidden").AddComponent<TranslateObjects>();
		foreach (TranslateObjects t in new[] { moving, hidden })
		{
			t.mouvementLineaire = true;
			t.transform.position = new Vector3(2, 1, 0);
			t.gameObject.AddComponent<MeshRenderer>().boundsSize = new Vector3(3, 1, 0);
		}
		hidden.renderer.isVisible = false;
		// Ten frames move it 0.2, and five frames of 0.04 s, that is 0.2 s, move it another 0.2: a
		// speed of one unit per second, which puts the default frame at 0.02 s.
		Host.RunFrames(10);
		Assert.Equal(new Vector3(2.2f, 1, 0), moving.transform.position);
		Assert.Equal(new Vector3(2, 1, 0), hidden.transform.position);
		// the speed is per second, whatever the frame time
		Host.RunFrames(5, 0.04f);
		Assert.Equal(new Vector3(2.4f, 1, 0), moving.transform.position);

		// Once its renderer is invisible the object is sent back to restart; -2.98 is where the
		// following five frames leave it.
		moving.renderer.isVisible = false;
		Host.RunFrames(5);
		Assert.Equal(new Vector3(-2.98f, 1, 0), moving.transform.position);
	}

	[Fact]
	public void AnimatorFadeTakesAllChildrenToTheEndAlphaAndCollidersFollow()
	{
		// The root is inactive while the children and the fade are added, so all of them are in
		// place when it activates; right after that the sprites are already transparent.
		GameObject root = Make("fade");
		root.SetActive(false);
		Renderer a = Sprite("a", root), b = Sprite("b", root);
		b.gameObject.AddComponent<BoxCollider2D>();
		b.gameObject.AddComponent<DisableColliderWhenInvisible>();
		AnimatorFade fade = Set(root.AddComponent<AnimatorFade>(), "outDuration", 0.2f);
		root.SetActive(true);
		Assert.Equal(0, a.material.color.a);
		Host.RunFrames(1);
		// The test expects b's collider to be off while b is at alpha 0.
		Assert.False(b.GetComponent<Collider2D>().enabled);

		// 0.3 s into the appearance the alpha is still partway and the collider is back on; by 0.6
		// s both children are opaque and IsOpened turns true.
		fade.StartAppear();
		Host.RunSeconds(0.3f);
		Assert.InRange(b.material.color.a, 0.1f, 0.9f);
		Assert.True(b.GetComponent<Collider2D>().enabled);
		Assert.False(fade.IsOpened());
		Host.RunSeconds(0.3f);
		Assert.Equal(1, a.material.color.a);
		Assert.Equal(1, b.material.color.a);
		Assert.True(fade.IsOpened());

		// The disappearance is done within 0.3 s; Toggle then starts an appearance that is partway
		// at 0.1 s, and a second Toggle takes it back to fully transparent.
		fade.StartDisappear();
		Host.RunSeconds(0.3f);
		Assert.Equal(0, a.material.color.a);
		Assert.False(b.GetComponent<Collider2D>().enabled);
		fade.Toggle();
		Host.RunSeconds(0.1f);
		Assert.InRange(a.material.color.a, 0.1f, 0.9f);
		fade.Toggle();
		Host.RunSeconds(0.3f);
		Assert.Equal(0, b.material.color.a);
	}

	[Fact]
	public void SoundsPlayOnEachTapAndOnlyWithAClip()
	{
		// Both objects get an AudioSource and a collider; touch plays on each of its two taps,
		// while launch plays nothing until its source has a clip.
		GameObject touch = Make("touch"), launch = Make("launch");
		foreach (GameObject go in new[] { touch, launch })
		{
			go.AddComponent<AudioSource>();
			go.AddComponent<BoxCollider2D>();
		}
		touch.AddComponent<PlaySoudOnTouch>();
		launch.AddComponent<ButtonLaunchSound>();
		Host.Tap(touch);
		Host.Tap(touch);
		Host.Tap(launch);
		Assert.Equal(2, touch.GetComponent<AudioSource>().playCount);
		Assert.Equal(0, launch.GetComponent<AudioSource>().playCount);
		launch.GetComponent<AudioSource>().clip = new AudioClip();
		Host.Tap(launch);
		Assert.Equal(1, launch.GetComponent<AudioSource>().playCount);
	}

	[Fact]
	public void SwitchVisibilityShowsBWhilePressed()
	{
		// A shows at rest and B only while the press lasts; the release brings A back.
		SwitchVisibilityOnTouch sw = Make("switch").AddComponent<SwitchVisibilityOnTouch>();
		sw.gameObject.AddComponent<BoxCollider2D>();
		Renderer a = Sprite("A", sw.gameObject), b = Sprite("B", sw.gameObject);
		sw.imageA = a.gameObject;
		sw.imageB = b.gameObject;
		Host.RunFrames(1);
		Assert.True(a.enabled && !b.enabled);
		Host.Press(sw.gameObject);
		Assert.True(!a.enabled && b.enabled);
		Host.Release(sw.gameObject);
		Assert.True(a.enabled && !b.enabled);
	}

	[Fact]
	public void StateOfArtAndCharactersFollowTheUsersItemsGenderAndLanguage()
	{
		// French system language and a male user owning apple: StateOfArt is expected to show
		// apple's French image and only the star for pear, which the user lacks.
		Application.systemLanguage = SystemLanguage.French;
		User user = Book.RecoverBook().CurrentUser;
		user.AddItem(new Item("apple"));
		user.male = true;
		StateOfArt art = Make("art").AddComponent<StateOfArt>();
		art.languages = new[] { SystemLanguage.English, SystemLanguage.French };
		foreach (string item in new[] { "apple", "pear" })
		{
			GameObject go = Make(item, art.gameObject);
			foreach (string part in new[] { "star", "image-English", "image-French" }) Sprite(part, go);
		}

		// Two empty files named hero.0 and hero.1 in a folder added to Resources' search list;
		// MaleOrFemale is expected to pick number 1 for a male user and 0 for a female one.
		string dir = Path.Combine(Application.persistentDataPath, "res");
		Directory.CreateDirectory(dir);
		File.WriteAllBytes(Path.Combine(dir, "hero.0.png"), new byte[0]);
		File.WriteAllBytes(Path.Combine(dir, "hero.1.png"), new byte[0]);
		Resources.folders.Add(dir);
		GameObject hero = Make("hero");
		hero.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "hero.0" };
		hero.AddComponent<MaleOrFemale>();
		MaleOrFemaleGameObject pair = Make("pair").AddComponent<MaleOrFemaleGameObject>();
		pair.gameObjectMale = Sprite("m", pair.gameObject).gameObject;
		pair.gameObjectFemale = Sprite("f", pair.gameObject).gameObject;
		GameObjectMaleOrFemaleMultilang multi = Make("multi").AddComponent<GameObjectMaleOrFemaleMultilang>();
		List<Renderer> parts = new List<Renderer>();
		// The order is m-English, m-French, f-English, f-French; for a French male only the second
		// is expected to be enabled.
		foreach (string name in new[] { "m-English", "m-French", "f-English", "f-French" }) parts.Add(Sprite(name, multi.gameObject));
		multi.gameObjectMale = new[] { parts[0].gameObject, parts[1].gameObject };
		multi.gameObjectFemale = new[] { parts[2].gameObject, parts[3].gameObject };
		Host.RunFrames(1);

		string Shown(string item) => string.Join(",", art.transform.Find(item).GetComponentsInChildren<Renderer>().Where(r => r.enabled).Select(r => r.name));
		Assert.Equal("image-French", Shown("apple"));
		Assert.Equal("star", Shown("pear"));
		Assert.Equal("hero.1", hero.GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(pair.gameObjectMale.renderer.enabled && !pair.gameObjectFemale.renderer.enabled);
		Assert.Equal(new[] { false, true, false, false }, parts.Select(r => r.enabled));

		// After the switch to female, a new object's hero.1 sprite becomes hero.0 on its first
		// frame.
		user.male = false;
		GameObject heroine = Make("heroine");
		heroine.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "hero.1" };
		heroine.AddComponent<MaleOrFemale>();
		Host.RunFrames(1);
		Assert.Equal("hero.0", heroine.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void ComponentsAreEnabledOrRemovedWhenTheirEventReachesTheirGroup()
	{
		GameObject target = Make("target");
		Animator anim = target.AddComponent<Animator>();
		// The animator starts disabled; CLICKED on group 6 should enable it and remove the
		// AudioSource.
		anim.enabled = false;
		AudioSource sound = target.AddComponent<AudioSource>();
		EnableComponentOnEvent enable = Set(Set(target.AddComponent<EnableComponentOnEvent>(), "eventType", EventType.CLICKED), "eventGroup", 6);
		enable.components = new Behaviour[] { anim };
		RemoveComponentOnEvent remove = Set(Set(target.AddComponent<RemoveComponentOnEvent>(), "eventType", EventType.CLICKED), "eventGroup", 6);
		remove.components = new Component[] { sound };
		ButtonPlayMultiAnims button = Set(Make("button").AddComponent<ButtonPlayMultiAnims>(), "groupEventTarget", (EventGroup)6);
		button.gameObject.AddComponent<BoxCollider2D>();
		Host.RunFrames(1);

		// A wrong group and a wrong type leave both untouched.
		Send(EventType.CLICKED, 5);
		Send(EventType.MESSAGE, 6);
		Assert.False(anim.enabled);
		Assert.NotNull(target.GetComponent<AudioSource>());
		Host.Tap(button.gameObject);
		Assert.True(anim.enabled);
		Assert.Null(target.GetComponent<AudioSource>());
		// After the removal a second tap finds the remove component's list cleared rather than
		// acting again.
		Host.RunFrames(1);
		Host.Tap(button.gameObject);
		Assert.Null(remove.components);
	}

	[Fact]
	public void DisableAutoRotationTurnsTheFourFlagsOffAtStart()
	{
		// Before the first frame the portrait flag is still on; one frame later all four are off.
		Make("camera").AddComponent<DisableAutoRotation>();
		Assert.True(Screen.autorotateToPortrait);
		Host.RunFrames(1);
		Assert.False(Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight || Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown);
	}
}
