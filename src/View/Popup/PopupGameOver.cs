/*
 * Game-over popup that sends each state event twice. It first sends to the POPUP_BASE group
 * through the base method, then sends the same type to the POPUP_GAMEOVER group, so listeners of
 * either group see its changes.
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Popup
{
    [AddComponentMenu("VELRANIA/Popup/Popup game over")]
    public class PopupGameOver : PopupBase
    {
        protected override void SendEvent()
        {
            base.SendEvent();
            EventType type = GetEventType();
            Singleton<EventManager>.Instance.Dispatch(new Event(this, type, null, Velrania.Lib.Model.EventManager.EventGroup.POPUP_GAMEOVER));
        }
    }
}
