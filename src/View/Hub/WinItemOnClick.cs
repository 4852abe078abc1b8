/*
 * Click target that dispatches a HUB_GET_ITEM event in the HUB group, carrying the configured item
 * name as its data.
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Hub
{
    [AddComponentMenu("VELRANIA/Hub/Gagner une item au clique")]
    public class WinItemOnClick : DefaultDispatcher
    {
        /// <summary>
        /// Sent as the event data; when it is null or empty, clicks send nothing.
        /// </summary>
        [SerializeField]
        private string itemName;

        private WinItemOnClick() : base()
        {
            eventType = EventType.HUB_GET_ITEM;
            // Left null because the item name is passed directly at dispatch time.
            data = null;
            groupEventTarget = Velrania.Lib.Model.EventManager.EventGroup.HUB;
        }

        private void OnMouseUpAsButton()
        {
            if (!string.IsNullOrEmpty(itemName))
            {
                Singleton<EventManager>.Instance.Dispatch(new Event(this, eventType, itemName, groupEventTarget));
            }
        }
    }
}
