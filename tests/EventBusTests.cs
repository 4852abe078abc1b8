using System.Collections.Generic;
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Xunit;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

/// <summary>The event bus.</summary>
public class EventBusTests : EngineTest
{
	class Listener : MonoBehaviour, IEventListener
	{
		public readonly List<Event> received = new List<Event>();
		public int group;

		public bool OnEvent(Event ev)
		{
			received.Add(ev);
			return true;
		}

		/// <summary>
		/// The same method group is passed to add and remove; the unregister step in the first test
		/// shows that removal works.
		/// </summary>
		public void RegisterListener() { EventManager.Instance.AddEventListener(EventType.MESSAGE, OnEvent, group); }

		public void UnregisterListener() { EventManager.Instance.RemoveEventListener(EventType.MESSAGE, OnEvent, group); }
	}

	static Listener Listen(int group)
	{
		Listener l = new GameObject("listener" + group).AddComponent<Listener>();
		l.group = group;
		l.RegisterListener();
		return l;
	}

	[Fact]
	public void AGroupsListenersGetItsEventsAndAllReachesEveryListener()
	{
		Listener one = Listen(1), two = Listen(2), all = Listen((int)EventGroup.ALL);

		// An event sent to group 1 reaches only group 1, not even the ALL listener. An event with
		// no group (below) reaches every listener.
		EventManager.Instance.Dispatch(new Event(null, EventType.MESSAGE, "to one", 1));
		EventManager.Instance.Dispatch(new Event(null, EventType.CLICKED, "other type", 1));
		Assert.Single(one.received);
		Assert.Equal("to one", one.received[0].Data);
		Assert.Empty(two.received);
		Assert.Empty(all.received);

		EventManager.Instance.Dispatch(new Event(null, EventType.MESSAGE, "to all"));
		Assert.Equal(2, one.received.Count);
		Assert.Single(two.received);
		Assert.Single(all.received);

		one.UnregisterListener();
		EventManager.Instance.Dispatch(new Event(null, EventType.MESSAGE, "again", 1));
		Assert.Equal(2, one.received.Count);
	}

	[Fact]
	public void ChangesInsideADispatchWaitForLateUpdate()
	{
		Listener late = new GameObject("late").AddComponent<Listener>();
		late.group = 1;
		Listener first = Listen(1);
		bool changed = false;
		EventManager.Instance.AddEventListener(EventType.MESSAGE, ev =>
		{
			if (!changed)
			{
				// These changes come in the middle of a dispatch. They wait for the next frame, so
				// "b" still reaches first and late gets nothing yet.
				late.RegisterListener();
				first.UnregisterListener();
			}
			changed = true;
			return true;
		}, 1);

		EventManager.Instance.Dispatch(new Event(null, EventType.MESSAGE, "a", 1));
		EventManager.Instance.Dispatch(new Event(null, EventType.MESSAGE, "b", 1));
		Assert.Equal(2, first.received.Count);
		Assert.Empty(late.received);

		Host.RunFrames(1);
		first.received.Clear();
		late.received.Clear();
		EventManager.Instance.Dispatch(new Event(null, EventType.MESSAGE, "c", 1));
		Assert.Empty(first.received);
		Assert.Single(late.received);

		// a handler that throws does not leave later changes waiting
		EventManager.Instance.AddEventListener(EventType.CLICKED, ev => throw new System.InvalidOperationException(), 1);
		// The throwing handler leaves the listener list in a state where a later registration is
		// still applied on the next frame.
		Assert.Throws<System.InvalidOperationException>(() => EventManager.Instance.Dispatch(new Event(null, EventType.CLICKED, "x", 1)));
		first.RegisterListener();
		Host.RunFrames(1);
		EventManager.Instance.Dispatch(new Event(null, EventType.MESSAGE, "d", 1));
		Assert.Single(first.received);
	}
}
