using System.Collections.Generic;
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.View.Button;
using Velrania.Lib.View.Effect.BubbleDialog;
using Velrania.Lib.View.Effect.DragAndDrop;
using Velrania.Lib.View.Text;
using Xunit;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;
using BubbleText = Velrania.Lib.View.Effect.BubbleDialog.Text;

/// <summary>The bubble dialog; swipes; touches as clicks and as the mouse, drag and drop.</summary>
public class DialogTouchTests : EngineTest
{
	/// <summary>
	/// Records, in order, the messages the touch and swipe components send to their object.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public readonly List<string> got = new List<string>();
		void OnSwipe(SwipeDirection d) { got.Add(d.ToString()); }
		void OnTouchAsClick(Touch t) { got.Add("click" + t.fingerId); }
		void OnTouchDown(Vector3 p) { got.Add("down" + p.x); }
		void OnTouchDrag(Vector3 p) { got.Add("drag" + p.x); }
		void OnTouchUp(Vector3 p) { got.Add("up" + p.x); }
	}

	public DialogTouchTests()
	{
		GameObject cam = Make("camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		// A size of 5 spans 10 world units, so one unit is the 76.8 px that the screen positions
		// in these tests assume.
		cam.AddComponent<Camera>().orthographicSize = 5;
	}

	/// <summary>A box of one unit at world x (76.8 px wide around screen x 512 + 76.8 x), and z.</summary>
	static GameObject Box(string name, float x, float z = 0)
	{
		GameObject go = Make(name);
		go.transform.position = new Vector3(x, 0, z);
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	static Touch T(int id, float x, float y, TouchPhase phase)
	{
		return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
	}

	/// <summary>One finger from (x0,y0) to (x1,y1), ended after the given frames.</summary>
	static void Finger(float x0, float y0, float x1, float y1, int frames = 1)
	{
		// Began, then Moved for frames - 1 frames, then Ended. With frames = 1 no frame ever sees
		// the Moved phase, so the finger goes straight from Began to Ended at the end point.
		Host.SetTouches(T(0, x0, y0, TouchPhase.Began));
		Host.RunFrames(1);
		Host.SetTouches(T(0, x1, y1, TouchPhase.Moved));
		Host.RunFrames(frames - 1);
		Host.SetTouches(T(0, x1, y1, TouchPhase.Ended));
		Host.RunFrames(1);
		// Clears the touches so later frames see no finger.
		Host.SetTouches();
	}

	static List<Event> Listen(EventType type, int group)
	{
		List<Event> got = new List<Event>();
		EventManager.Instance.AddEventListener(type, ev => { got.Add(ev); return true; }, group);
		return got;
	}

	static Receiver Swiper(GameObject go)
	{
		go.AddComponent<Swipe>();
		return go.AddComponent<Receiver>();
	}

	// ---- the bubble dialog

	static GameObject Bubble(int i)
	{
		GameObject b = Box("bubble" + i, 0);
		Make("back", b).AddComponent<SpriteRenderer>();
		GameObject label = Make("label", b);
		label.AddComponent<MeshRenderer>();
		label.AddComponent<TextMesh>();
		label.AddComponent<TextTranslate>();
		b.AddComponent<BubbleFade>();
		return b;
	}

	static BubbleText Entry(GameObject bubble, string key)
	{
		BubbleText t = new BubbleText();
		Set(t, "bubble", bubble);
		return Set(t, "label", key);
	}

	static void MakeDialog(params BubbleText[] texts)
	{
		GameObject d = Make("dialog");
		// The Dialog is added while the object is inactive, so its texts are set before it wakes.
		d.SetActive(false);
		Set(d.AddComponent<Dialog>(), "texts", texts);
		d.SetActive(true);
	}

	static float Alpha(GameObject b) { return b.GetComponentInChildren<SpriteRenderer>().material.color.a; }
	static float TextAlpha(GameObject b) { return b.GetComponentInChildren<MeshRenderer>().material.color.a; }
	static string Said(GameObject b) { return b.GetComponentInChildren<TextMesh>().text; }

	/// <summary>Which bubbles are fully shown.</summary>
	static string Shown(GameObject[] b)
	{
		string s = "";
		// A bubble counts only at full alpha with its collider on, so a bubble that is still
		// fading does not count.
		for (int i = 0; i < b.Length; i++) if (Alpha(b[i]) == 1 && b[i].GetComponent<Collider2D>().enabled) s += i;
		return s;
	}

	static GameObject[] Bubbles()
	{
		GameObject[] b = { Bubble(0), Bubble(1), Bubble(2) };
		MakeDialog(Entry(b[0], "bubble0"), Entry(b[1], "bubble1"), Entry(b[2], "bubble2"));
		return b;
	}

	static GameObject NavButton(PageNextOrPrevious dir)
	{
		GameObject go = Box("button" + dir, 5);
		go.AddComponent<ButtonNextOrPreviousBubble>().direction = dir;
		return go;
	}

	[Fact]
	public void ButtonsSwipesAndCloseStepThroughTheBubblesAndTheDialogLocksACollider()
	{
		GameObject[] b = Bubbles();
		GameObject next = NavButton(PageNextOrPrevious.NEXT), prev = NavButton(PageNextOrPrevious.PREVIOUS);
		GameObject close = Box("close", 5);
		close.AddComponent<ButtonCloseBubble>();
		GameObject swipe = Box("swipe", 0, 5);
		swipe.AddComponent<Swipe>();
		swipe.AddComponent<SwipeNextOrPreviousBubble>();
		// Across this test the gate collider is on whenever bubble 0 is shown and off on the other
		// bubbles.
		GameObject gate = Box("gate", -5);
		gate.AddComponent<EnableOrDisableCollider>();
		Collider2D gateCollider = gate.GetComponent<Collider2D>();

		Host.RunFrames(1);
		Assert.Equal("1", Shown(b));
		Assert.Equal("Come and play with me.", Said(b[1]));
		Assert.False(gateCollider.enabled);

		Host.Tap(next);
		Host.RunSeconds(1);
		Assert.Equal("2", Shown(b));
		Assert.Equal("Goodbye!", Said(b[2]));

		Finger(512, 384, 400, 390);  // left: next, past the end
		Host.RunSeconds(1);
		Assert.Equal("0", Shown(b));
		Assert.Equal("Hello!", Said(b[0]));
		Assert.True(gateCollider.enabled);

		Host.Tap(next);
		Host.RunSeconds(1);
		Assert.Equal("1", Shown(b));
		Assert.False(gateCollider.enabled);

		Finger(512, 384, 600, 380);  // right: previous
		Host.RunSeconds(1);
		Assert.Equal("0", Shown(b));
		Host.Tap(next);
		Host.Tap(next);
		Host.RunSeconds(1);
		Assert.Equal("2", Shown(b));
		Host.Tap(prev);
		Host.RunSeconds(1);
		Assert.Equal("1", Shown(b));

		// Closing returns to bubble 0, like stepping past either end.
		Host.Tap(close);
		Host.RunSeconds(1);
		Assert.Equal("0", Shown(b));
		Assert.True(gateCollider.enabled);
	}

	[Fact]
	public void PastEitherEndTheDialogEndsOnBubbleZeroAndLeavingBubbleZeroStartsIt()
	{
		GameObject[] b = Bubbles();
		GameObject prev = NavButton(PageNextOrPrevious.PREVIOUS), next = NavButton(PageNextOrPrevious.NEXT);
		List<Event> ended = Listen(EventType.BUBBLE_DIALOG_ENDED, 103), started = Listen(EventType.BUBBLE_DIALOG_STARTED, 103);
		Host.RunFrames(1);
		string seen = "";
		// Each group in seen is the shown bubble, then the start count, then the end count. The
		// first step from bubble 1 to bubble 0 counts neither. Going back from bubble 0, or
		// forward from the last bubble, lands on bubble 0 and counts an end. Leaving bubble 0
		// counts a start.
		foreach (GameObject button in new[] { prev, prev, next, next, next, next })
		{
			Host.Tap(button);
			Host.RunSeconds(1);
			seen += Shown(b) + started.Count + ended.Count + " ";
		}
		Assert.Equal("000 001 111 211 012 122 ", seen);
	}

	[Fact]
	public void CollidersAreOffWhileFadingAndABubbleHandingOverToItselfFadesOnlyItsText()
	{
		GameObject b0 = Bubble(0), b1 = Bubble(1);
		// The second and third entries share the object b1, so going from the second entry to the
		// third hands b1 over to itself.
		MakeDialog(Entry(b0, "bubble0"), Entry(b1, "bubble1"), Entry(b1, "bubble2"));
		GameObject next = NavButton(PageNextOrPrevious.NEXT), prev = NavButton(PageNextOrPrevious.PREVIOUS);
		Host.RunFrames(1);

		Host.Tap(prev);
		Host.RunSeconds(0.1f);
		Host.Tap(next);  // bubble 0 is sent away while still fading in
		Host.RunSeconds(0.5f);
		// Half a second later bubble 0 is still part faded out, and its collider stays off for the
		// whole fade.
		Assert.InRange(Alpha(b0), 0.01f, 0.99f);
		Assert.False(b0.GetComponent<Collider2D>().enabled);
		Host.RunSeconds(1);
		Assert.Equal(0, Alpha(b0));
		Assert.False(b0.GetComponent<Collider2D>().enabled);
		Assert.True(b1.GetComponent<Collider2D>().enabled);

		Host.Tap(next);
		// On the hand-over the sprite stays at full alpha while only the text fades. The old text
		// is still there at 0.16 s, the new text is there by 0.46 s, and the collider returns only
		// once the text is opaque.
		Host.RunSeconds(0.16f);
		Assert.False(b1.GetComponent<Collider2D>().enabled);
		Assert.Equal(1, Alpha(b1));
		Assert.InRange(TextAlpha(b1), 0.01f, 0.99f);
		Assert.Equal("Come and play with me.", Said(b1));
		Host.RunSeconds(0.3f);
		Assert.Equal("Goodbye!", Said(b1));
		Assert.InRange(TextAlpha(b1), 0.01f, 0.99f);
		Assert.False(b1.GetComponent<Collider2D>().enabled);
		Host.RunSeconds(0.3f);
		Assert.Equal(1, TextAlpha(b1));
		Assert.True(b1.GetComponent<Collider2D>().enabled);

		// Past the end with b1 showing, b1 fades out whole and bubble 0 fades in. Neither collider
		// is on while they fade.
		Host.Tap(next);  // past the end: bubble 1 fades out whole, bubble 0 in
		Host.RunSeconds(0.26f);
		Assert.InRange(Alpha(b0), 0.01f, 0.99f);
		Assert.False(b0.GetComponent<Collider2D>().enabled);
		Assert.False(b1.GetComponent<Collider2D>().enabled);
		Host.RunSeconds(0.5f);
		Assert.Equal(0, Alpha(b1));
		Assert.True(b0.GetComponent<Collider2D>().enabled);
		Assert.False(b1.GetComponent<Collider2D>().enabled);
	}

	// ---- swipes

	[Fact]
	public void AFastLeftSwipeFromTheObjectSendsOnSwipeAndDispatchesClicked()
	{
		GameObject go = Box("swipe", 0);
		Receiver r = Swiper(go);
		// 7 is just a group number that no other listener here uses.
		go.AddComponent<SwipeDispatchEvent>().GroupEventTarget = (EventGroup)7;
		List<Event> clicked = Listen(EventType.CLICKED, 7);

		// 112 px left over three frames.
		Finger(512, 384, 400, 380, 3);
		Assert.Equal(new[] { "LEFT" }, r.got);
		Assert.Single(clicked);
	}

	[Fact]
	public void ASwipeNeedsDistanceSpeedAndAStartOnTheObjectAndTakesTheLargerAxis()
	{
		GameObject go = Box("swipe", 0);
		Receiver r = Swiper(go);
		go.AddComponent<SwipeDispatchEvent>().GroupEventTarget = (EventGroup)7;
		List<Event> clicked = Listen(EventType.CLICKED, 7);

		Finger(512, 384, 540, 384);         // 28 px: too short
		Finger(512, 384, 612, 384, 24);     // 100 px in 0.48 s: 208 px/s, too slow
		Finger(300, 384, 100, 384);         // begins off the object
		Assert.Empty(r.got);

		// Screen y grows upward, so going from 384 to 416 is UP.
		Finger(512, 384, 512, 416);         // 32 px in 0.02 s
		Finger(512, 384, 612, 400, 19);     // 101 px in 0.38 s: 267 px/s
		// 84 px down against 28 px right: the larger axis decides.
		Finger(512, 384, 540, 300);
		Finger(512, 384, 480, 416);         // a perfect diagonal counts as vertical
		Assert.Equal(new[] { "UP", "RIGHT", "DOWN", "UP" }, r.got);
		// None of these directions dispatched CLICKED; the left swipe in the previous test did.
		Assert.Empty(clicked);
	}

	// ---- touches and drag and drop

	[Fact]
	public void AFingerTapsAButtonAndDragsAnObjectKeepingTheGrabOffset()
	{
		GameObject button = Box("button", 0);
		button.AddComponent<TouchAsClick>();
		Receiver clicks = button.AddComponent<Receiver>();
		GameObject toy = Box("toy", 3);
		Rigidbody2D body = toy.AddComponent<Rigidbody2D>();
		toy.AddComponent<DragNDropNoPhysic>();
		Receiver moves = toy.AddComponent<Receiver>();

		// A move of 8 by 6 px still counts as a tap.
		Finger(512, 384, 520, 390);
		Assert.Equal(new[] { "click0" }, clicks.got);

		// The finger begins 20 px right of the toy's centre, at world x 3.
		Host.SetTouches(T(0, 512 + 3 * 76.8f + 20, 384, TouchPhase.Began));
		Host.RunFrames(1);
		Assert.True(body.isKinematic);
		// The finger is now at world (20 / 76.8, 1). Taking off the 20 px grab offset leaves the
		// toy at (0, 1).
		Host.SetTouches(T(0, 512 + 20, 384 + 76.8f, TouchPhase.Moved));
		Host.RunFrames(1);
		Assert.Equal(0, toy.transform.position.x, 3);
		Assert.Equal(1, toy.transform.position.y, 3);
		Host.SetTouches(T(0, 512 + 20, 384 + 76.8f, TouchPhase.Ended));
		Host.RunFrames(1);
		// The body is kinematic only while it is held.
		Assert.False(body.isKinematic);
		Assert.Equal(3, moves.got.Count);
		Assert.Single(clicks.got);
	}

	[Fact]
	public void TouchAsClickAndTouchAsMouseTrackOnlyAFingerThatBeganOnTheirObject()
	{
		GameObject button = Box("button", 0);
		button.AddComponent<TouchAsClick>();
		Receiver clicks = button.AddComponent<Receiver>();
		// The finger begins on the button but ends far off it, so no click is sent.
		Finger(512, 384, 900, 384);
		Assert.Empty(clicks.got);

		GameObject pad = Box("pad", 3);
		pad.AddComponent<TouchAsMouse>();
		Receiver r = pad.AddComponent<Receiver>();
		// The mouse calls report Input.mousePosition, not the collider position.
		Input.mousePosition = new Vector3(700, 384, 0);
		Host.Press(pad);
		Host.Drag(pad);
		Host.Release(pad);
		Assert.Equal(new[] { "down700", "drag700", "up700" }, r.got);
		r.got.Clear();
		// A finger that begins off the pad is ignored. 742 px is on the pad, whose centre is at
		// about 742.4 px.
		Finger(100, 384, 200, 384, 2);
		Finger(742, 384, 760, 384, 2);
		Assert.Equal(new[] { "down742", "drag760", "up760" }, r.got);
		Host.Tap(pad);  // once a finger was seen, the mouse calls are left out
		Assert.Equal(3, r.got.Count);

		GameObject anywhere = Box("anywhere", -3);
		// With needCollider off the finger is tracked anywhere. One frame means no drag message,
		// as Finger never shows the Moved phase.
		Set(anywhere.AddComponent<TouchAsMouse>(), "needCollider", false);
		Receiver a = anywhere.AddComponent<Receiver>();
		Finger(900, 700, 910, 700);
		Assert.Equal(new[] { "down900", "up910" }, a.got);
	}

	[Fact]
	public void IsTouchedOverlapsOrTakesTheFirstHitThenA3DColliderElseFalse()
	{
		// The cover sits at z -1, in front of under as seen from the camera at z -10.
		GameObject under = Box("under", 0), cover = Box("cover", 0, -1);
		Vector2 centre = new Vector2(512, 384), off = new Vector2(700, 384);
		Assert.True(TouchUtils.IsTouched(under, centre, true));
		// With false only the first hit counts, and that is the cover.
		Assert.False(TouchUtils.IsTouched(under, centre, false));
		Assert.True(TouchUtils.IsTouched(cover, centre, false));
		Assert.False(TouchUtils.IsTouched(under, off, true));
		Assert.False(TouchUtils.IsTouched(cover, off, false));

		GameObject solid = Make("solid");
		solid.transform.position = new Vector3(3, 0, 0);
		solid.AddComponent<BoxCollider>();
		Vector2 onSolid = new Vector2(512 + 3 * 76.8f, 384);
		Assert.True(TouchUtils.IsTouched(solid, onSolid));
		GameObject front = Make("front");
		front.transform.position = new Vector3(3, 0, -1);
		front.AddComponent<BoxCollider>();
		// A 3D collider in front blocks the one behind it. A point off the collider, or an object
		// without a collider, gives false.
		Assert.False(TouchUtils.IsTouched(solid, onSolid));
		Assert.False(TouchUtils.IsTouched(solid, centre));
		Assert.False(TouchUtils.IsTouched(Make("bare"), centre));
	}
}
