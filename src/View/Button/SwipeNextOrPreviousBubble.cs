/*
 * Turns swipes from the required Swipe component into dialogue navigation events with no data,
 * sent to the DIALOG_1 group. Left dispatches NEXT_BUBBLE_CLICKED and right dispatches
 * PREVIOUS_BUBBLE_CLICKED. Up or down return before anything is dispatched and leave eventType as
 * it was.
 */
using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Button
{
    [RequireComponent(typeof(Swipe))]
    [AddComponentMenu( "VELRANIA/Textes et dialogues/Changer de dialogue au swipe (balayage)" )]
    public class SwipeNextOrPreviousBubble : DefaultDispatcher	
	{
		private SwipeNextOrPreviousBubble()
		{
            this.data = null;
            this.groupEventTarget = EventGroup.DIALOG_1;
        }
		
        public void OnSwipe(SwipeDirection dir)
        {
            if(dir==SwipeDirection.LEFT)
            {
                this.eventType = EventType.NEXT_BUBBLE_CLICKED;
			}
           else if(dir==SwipeDirection.RIGHT)
            {
                this.eventType = EventType.PREVIOUS_BUBBLE_CLICKED;
            }
            else
            {
                return;
            }
            EventManager.Instance.Dispatch(new Event(this, this.eventType, this.data, this.groupEventTarget));
		}
    }
}
