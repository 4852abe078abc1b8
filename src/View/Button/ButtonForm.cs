/*
 * On each click, wraps dataID and value in a FormData typed as string and dispatches it as a
 * VALUE_CHANGE event to groupEventTarget, which defaults to the FORM group. All three fields are
 * serialized so they can be set in the inspector.
 */
using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Model.FormManager;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Button
{
    [AddComponentMenu( "VELRANIA/Formulaire/Bouton Modifier une donnée de formulaire" )]
    [ExecuteInEditMode()]
    public class ButtonForm : MonoBehaviour, IEventDispatcher
	{
        [SerializeField]
        private EventGroup groupEventTarget=EventGroup.FORM;
        [SerializeField]
        private string dataID=string.Empty;
        [SerializeField]
        private string value=string.Empty;
		
        private void OnMouseUpAsButton()
        {
            FormData data = new FormData(dataID, typeof(string), value);
            EventManager.Instance.Dispatch(new Event(this, EventType.VALUE_CHANGE, data, groupEventTarget));
		}
    }
}
