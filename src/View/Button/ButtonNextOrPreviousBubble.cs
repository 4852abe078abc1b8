/*
 * Logs each click and dispatches a dialogue-bubble navigation event with no data to the DIALOG_1
 * group. The event type is taken from direction at the moment of the click.
 */
using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Button
{
    [AddComponentMenu( "VELRANIA/Textes et dialogues/Bouton Dialogue suivant ou précédent" )]
    public class ButtonNextOrPreviousBubble : DefaultDispatcher
	{
        public PageNextOrPrevious direction;
		private ButtonNextOrPreviousBubble()
		{
            this.data = null;
            this.groupEventTarget = EventGroup.DIALOG_1;
        }
		
        private void OnMouseUpAsButton()
        {
            Debug.Log("[UI VELRANIA] UI NextOrPreviousButton is clicked", this);
            // Any value other than NEXT sends PREVIOUS_BUBBLE_CLICKED; a change to direction at
            // run time takes effect on the next click.
            this.eventType = direction == PageNextOrPrevious.NEXT ? EventType.NEXT_BUBBLE_CLICKED : EventType.PREVIOUS_BUBBLE_CLICKED;
            EventManager.Instance.Dispatch(new Event(this, this.eventType, this.data, this.groupEventTarget));
		}
    }
}
