/*
 * Reacts to the OnSwipe message sent by the required Swipe component. A left swipe logs and
 * dispatches the configured event, CLICKED with no data unless changed, to groupEventTarget. A
 * right swipe only logs, and up or down return without logging. GroupEventTarget exposes the
 * inherited target group.
 */
using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.View.Popup;
using Velrania.Lib.Model.DataManager.DefaultModel;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Button
{	
    [AddComponentMenu( "VELRANIA/Boutons/Déclenchement d'un évènement au swipe")]
    [RequireComponent(typeof(Swipe))]
    public class SwipeDispatchEvent : DefaultDispatcher
    {
        private SwipeDispatchEvent()
		{
            this.eventType = EventType.CLICKED;
            this.data = null;
        }

        public EventGroup GroupEventTarget
        {
            get { return groupEventTarget; }
            set { groupEventTarget = value; }
        }

        public void OnSwipe(SwipeDirection dir)
        {
            if(dir==SwipeDirection.LEFT)
            {
                Debug.Log("[UI VELRANIA] Swipe dispatch event Left" + dir, this);
                EventManager.Instance.Dispatch(new Event(this, this.eventType, this.data, this.groupEventTarget));
            }
            else if(dir==SwipeDirection.RIGHT)
            {
                Debug.Log("[UI VELRANIA] Swipe dispatch event Right" + dir, this);

            }
            else
            {
                // Returning here skips the final log, so only left and right swipes reach it and
                // each of them is logged twice.
                return;
            }
            Debug.Log("[UI VELRANIA] Swipe dispatch event " + dir, this);
		}
    }
}
