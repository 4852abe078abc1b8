/*
 * Turns on a set of Behaviours whenever an event of the configured type and group is dispatched.
 * It subscribes in Start and unsubscribes in OnDestroy, so the components can be enabled any
 * number of times while it lives.
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Other
{
	public class EnableComponentOnEvent : MonoBehaviour 
	{
		public Behaviour[] components;
		[SerializeField]
		protected EventType eventType;
		[SerializeField]
		protected int eventGroup;

		private void Start()
		{
			RegisterListener();
		}
		
		public void RegisterListener()
		{
			Singleton<EventManager>.Instance.AddEventListener(eventType, this.EnableComponents, eventGroup);
		}
		
		public void UnregisterListener()
		{
			if (Singleton<EventManager>.IsAlive())
			{
				Singleton<EventManager>.Instance.RemoveEventListener(eventType, this.EnableComponents, eventGroup);
			}
		}
		
		public void OnDestroy()
		{
			UnregisterListener();
		}

		public bool EnableComponents(Event ev)
		{
			// Returns false on both paths; with no array, nothing is touched.
			if (components == null)
			{
				return false;
			}
			foreach (Behaviour b in components)
			{
				b.enabled = true;
			}
			return false;
		}
	}
}
