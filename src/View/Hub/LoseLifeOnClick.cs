/*
 * Click target that dispatches a HUB_LOSE_LIFE event with no data to the HUB group, using the
 * type, data and group its constructor sets on the DefaultDispatcher fields.
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Hub
{
    [AddComponentMenu("VELRANIA/Hub/Perdre une vie au clique")]
    public class LoseLifeOnClick : DefaultDispatcher
    {
        /// <summary>
        /// Unity creates the component through this parameterless constructor, so the inherited
        /// fields are set before any click.
        /// </summary>
        private LoseLifeOnClick() : base()
        {
            eventType = EventType.HUB_LOSE_LIFE;
            data = null;
            groupEventTarget = Velrania.Lib.Model.EventManager.EventGroup.HUB;
        }

        private void OnMouseUpAsButton()
        {
            Singleton<EventManager>.Instance.Dispatch(new Event(this, eventType, data, groupEventTarget));
        }
    }
}
