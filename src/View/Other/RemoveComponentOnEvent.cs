/*
 * Destroys a set of components the first time an event of the configured type and group arrives.
 * It subscribes in Start and unsubscribes in OnDestroy. After the first event the array is
 * cleared, so later events do nothing.
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Other
{
	public class RemoveComponentOnEvent : MonoBehaviour, IEventListener
	{
		public Component[] components;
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
			Singleton<EventManager>.Instance.AddEventListener(eventType, this.RemoveComponents, eventGroup);
		}
		
		public void UnregisterListener()
		{
			if (Singleton<EventManager>.IsAlive())
			{
				Singleton<EventManager>.Instance.RemoveEventListener(eventType, this.RemoveComponents, eventGroup);
			}
		}
		
		public void OnDestroy()
		{
			UnregisterListener();
		}

		public bool RemoveComponents(Event ev)
		{
			if (components == null)
			{
				return false;
			}
			foreach (Component c in components)
			{
				// Unity's Destroy removes each component at the end of the current frame.
				Destroy(c);
			}
			// Cleared so a repeat event hits the null check and destroys nothing more.
			components = null;
			return false;
		}
	}
}
