/*
 * Component that keeps a target event group, editable in the Inspector, together with an event
 * type and a payload.
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;

namespace Velrania.Lib.Model.EventManager
{
	public class DefaultDispatcher : MonoBehaviour, IEventDispatcher
	{
		[SerializeField]
		protected EventGroup groupEventTarget;
		protected EventType eventType;
		protected object data;
		
		private void DispatchEvent ()
		{

		}
	}
}
