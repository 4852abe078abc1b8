/*
 * Test component that dispatches an event with the type and group chosen in the Inspector,
 * triggered from the "Send event" context menu or from an on-screen button.
 */
using UnityEngine;
using Velrania.Lib.Utils;
using Velrania.Lib.Model;

namespace Velrania.Lib.Model.EventManager
{
	[AddComponentMenu("VELRANIA/Scripts de test/Envoyer un événement")]
	public class TestSendEvent : MonoBehaviour, IEventDispatcher
	{
		
		public EventGroup group;
		public EventType type;
		/// <summary>
		/// Unity does not serialize a plain object field, so data stays null unless code sets it.
		/// </summary>
		public object data;

		public float top =10;
		public float left = 10;

		[ContextMenu("Send event")]
		public void Send()
		{
			Debug.Log("[TestSendEvent]Send Event");
			Singleton<EventManager>.Instance.Dispatch(new Event(this, type, data, group));
			Debug.Log("[TestSendEvent]Event Sended");
		}
		void OnGUI(){

			// The button is 150 by 30 pixels at the left and top offsets; GUI.Button returns true
			// on the frame it is clicked.
			if (GUI.Button(new Rect(left,top,150,30), "Test Send Event")) {
				this.Send();
			}
		}



	}
}
