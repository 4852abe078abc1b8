/*
 * Logs each click and dispatches an event through the EventManager singleton, by default CLICKED
 * with no data. The GroupEventTarget property exposes the inherited target group, so other code
 * can change which group receives the event before the next click.
 */
using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Button
{	
	[AddComponentMenu( "VELRANIA/Boutons/Déclenchement d'un évènement")]
    public class ButtonDispatchEvent : DefaultDispatcher
    {
        private ButtonDispatchEvent()
		{
            this.eventType = EventType.CLICKED;
            this.data = null;
        }

        public EventGroup GroupEventTarget
        {
            get { return groupEventTarget; }
            set { groupEventTarget = value; }
        }

        private void OnMouseUpAsButton()
        {
            Debug.Log("[UI VELRANIA] UI Button is clicked", this);
            EventManager.Instance.Dispatch(new Event(this, this.eventType, this.data, this.groupEventTarget));
		}
    }
}
