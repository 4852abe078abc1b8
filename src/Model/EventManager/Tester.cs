/*
 * Exercises the EventManager. Test1 registers Handler1 for MESSAGE both with the default group and
 * with group 1, then sends a MESSAGE and a CLICKED event. After one second it unregisters and
 * reports whether Handler1 ran. Test2 sends MESSAGE events to groups 1 and 2.
 */
using UnityEngine;
using System.Collections;
using Velrania.Lib.Utils;
using Velrania.Lib.Model;

namespace Velrania.Lib.Model.EventManager
{
	[AddComponentMenu("VELRANIA/Scripts de test/Test EventManager")]
	public class Tester : MonoBehaviour, IEventDispatcher, IEventListener
	{
		
		bool test1ok = false;
		
		private void Start()
		{
			// StartCoroutine runs Test1 up to its first yield at once, so its listeners are
			// already registered when Test2 dispatches.
			StartCoroutine(this.Test1());
			this.Test2();
		}

		public void RegisterListener ()
		{
			Debug.Log ("[EventTester] Register listener", this);
			Singleton<EventManager>.Instance.AddEventListener(EventType.MESSAGE, this.Handler1);
			Singleton<EventManager>.Instance.AddEventListener(EventType.MESSAGE, this.Handler1, 1);			
		}
		
		public void UnregisterListener ()
		{
			Debug.Log ("[EventTester] Unregister listener", this);
			Singleton<EventManager>.Instance.RemoveEventListener(EventType.MESSAGE, this.Handler1);
			Singleton<EventManager>.Instance.RemoveEventListener(EventType.MESSAGE, this.Handler1, 1);			
		}
		
		private bool Handler1(Event ev)
		{
			// Data is cast to string, so every event reaching this handler must carry a string or
			// null.
			Debug.Log("[EventTester] is received : "+ev+" message is : "+(string)ev.Data, this);
			Debug.Log("[EventTester] time : "+ Time.time, this);
			test1ok = true;
			return true;
		}
		
		private IEnumerator Test1()
		{
		
			Debug.Log ("[EventTester] start test 1", this);
			test1ok = false;
			
			this.RegisterListener();
			
			Debug.Log("[EventTester] time : "+ Time.time, this);
			Singleton<EventManager>.Instance.Dispatch(new Event(this, EventType.MESSAGE, "my message"));
			// No handler is registered for CLICKED, so this dispatch runs nothing.
			Singleton<EventManager>.Instance.Dispatch(new Event(this, EventType.CLICKED, "will never be received"));
			yield return new WaitForSeconds(1f);
		
			this.UnregisterListener();
			
			// Test2's group 1 message also sets test1ok, because it is dispatched while these
			// listeners are still registered.
			if(test1ok)
				Debug.Log("[EventTester] test1 ok", this);
			else 
				Debug.LogError ("[EventTester] test1 fail", this);
			
		}
		
		
		private void Test2()
		{
			Debug.Log("[EventTester] start test 2", this);
			
			Debug.Log("[EventTester] time : "+ Time.time, this);
			Singleton<EventManager>.Instance.Dispatch(new Event(this, EventType.MESSAGE, "my message target group 1", 1));
			// Nothing is registered under group 2, so the group lookup finds no handler.
			Singleton<EventManager>.Instance.Dispatch(new Event(this, EventType.MESSAGE, "will never be received", 2));
			
		}
	}
}
