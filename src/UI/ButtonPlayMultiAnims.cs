/*
 * Dispatches an event through the EventManager singleton each time the object is clicked. The
 * constructor presets the type to CLICKED with no data, and the target is the inherited
 * groupEventTarget.
 */
using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.UI
{
	[ExecuteInEditMode()]
    [AddComponentMenu( "VELRANIA/Animations/Bouton Envoyer un événement pour démarrer plusieurs animations" )]
    public class ButtonPlayMultiAnims : DefaultDispatcher
    {
        private ButtonPlayMultiAnims()
		{
            this.eventType = EventType.CLICKED;
            this.data = null;
        }

        private void OnMouseUpAsButton()
        {
            EventManager.Instance.Dispatch(new Event(this, this.eventType, this.data, this.groupEventTarget));
		}
    }
}
