/*
 * Base component that runs Act whenever an event of the configured type and group reaches it. It
 * registers with the EventManager singleton in Awake and removes itself in OnDestroy, so the
 * listener lives as long as the component.
 */
using UnityEngine;
using Velrania.Lib.Utils;


namespace Velrania.Lib.Model.EventManager
{
	public abstract class ActionOnEvent : MonoBehaviour, IEventDispatcher, IEventListener
	{
		public EventGroup groupSource;
		public EventType eventTypeSource;
		
		public abstract void Act (Event ev);

		public virtual bool OnReceiveEvent (Event ev)
		{
			Act(ev);
			return true;
		}
		public virtual void Awake()
		{
			RegisterListener();
		}
		
		#region IEventListener implementation
		public void RegisterListener ()
		{
			Singleton<EventManager>.Instance.AddEventListener(eventTypeSource, OnReceiveEvent , groupSource);
		}
		
		public void UnregisterListener ()
		{
			// IsAlive is checked so removal does not go through Instance once the manager is gone;
			// removal matches this object's OnReceiveEvent, since delegates compare by target and
			// method.
			if(Singleton<EventManager>.IsAlive())
				Singleton<EventManager>.Instance.RemoveEventListener(eventTypeSource, OnReceiveEvent , groupSource);
		}

		#endregion

		public virtual void OnDestroy()
		{
			UnregisterListener();
		}
	}
}
