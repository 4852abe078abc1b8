/*
 * Logs each click and dispatches a CLOSE_BUBBLE_CLICKED event with no data to the DIALOG_1 group
 * through the EventManager singleton. The constructor fixes the event type, the data and the
 * target group.
 */
using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Button
{
    [AddComponentMenu( "VELRANIA/Textes et dialogues/Bouton Fermer une bulle de dialogue" )]
    public class ButtonCloseBubble : Velrania.Lib.Model.EventManager.DefaultDispatcher	
	{
		private ButtonCloseBubble()
		{
            this.eventType = EventType.CLOSE_BUBBLE_CLICKED;
            this.data = null;
            this.groupEventTarget = EventGroup.DIALOG_1;
        }
		
        private void OnMouseUpAsButton()
        {
            Debug.Log("[UI VELRANIA] UI Button is clicked", this);
            EventManager.Instance.Dispatch(new Event(this, this.eventType, this.data, this.groupEventTarget));
		}
    }
}
