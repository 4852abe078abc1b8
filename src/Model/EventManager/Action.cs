/*
 * Abstract component for actions: subclasses supply Act, while public fields set in the Inspector
 * name the event source by group, GameObject and event type.
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;

namespace Velrania.Lib.Model.EventManager
{
	public abstract class Action : MonoBehaviour, IEventDispatcher, IEventListener
	{
		public int GroupEventSource;
		public GameObject ObjectEventSource;
		public EventType EventTypeSource;
		public abstract void Act();
		
		
		
		#region IEventListener implementation
		
		public void OnReceiveEvent ()
		{
		}
		
		public void RegisterListener ()
		{
			
		}
		
		public void UnregisterListener ()
		{
			
		}
		#endregion
	}
}
