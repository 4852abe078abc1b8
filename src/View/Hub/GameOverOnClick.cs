using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using UnityEngine;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Hub {

    /// <summary>
    /// Dispatch d'un event "Game Over" au clic sur l'element
    /// </summary>
    [AddComponentMenu("VELRANIA/Hub/Game over au clique")]
    public class GameOverOnClick : DefaultDispatcher {

        /// <summary>
        /// Preconfigures the dispatcher so that a click sends HUB_GAME_OVER with no payload to the
        /// HUB group.
        /// </summary>
        private GameOverOnClick() : base() {
			eventType = EventType.HUB_GAME_OVER;
			data = null;
			groupEventTarget = EventGroup.HUB;
        }

        /// <summary>
        /// Dispatch l'event
        /// </summary>
        private void OnMouseUpAsButton() {
			// Fires on mouse release over the same collider that was pressed, like a button click.
			Singleton<EventManager>.Instance.Dispatch(new Event(this, eventType, data, groupEventTarget));
        }
    }
}
