/*
 * Drives a sequence of dialog bubbles. Start initialises and hides every bubble, shows the one at
 * idxStart, then registers the click listeners. NEXT and PREVIOUS clicks move currentText by one,
 * playing a disappear on the current bubble and an appear on its neighbour. A close click, or
 * stepping past either end, returns to bubble 0. Moving forward off bubble 0 sends
 * BUBBLE_DIALOG_STARTED and closing sends BUBBLE_DIALOG_ENDED, both on group 103, which
 * EnableOrDisableCollider listens on.
 */
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using UnityEngine;
using Debug = System.Diagnostics.Debug;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Effect.BubbleDialog {
    [AddComponentMenu("VELRANIA/Textes et dialogues/Gestion des dialogues")]
    public class Dialog : MonoBehaviour, IEventDispatcher, IEventListener {

        /// <summary>
        /// Liste des bulles du dialogues
        /// </summary>
        [SerializeField] private Text[] texts = null;

        /// <summary>
        /// Bulle de dialogue courante
        /// </summary>	
        private int currentText = 0;
        
        /// <summary>
        /// Group de l'event
        /// </summary>
        public int eventGroup = (int)EventGroup.DIALOG_1;

        /// <summary>
        /// Event group for the STARTED and ENDED notifications. It equals eventGroupTarget in
        /// EnableOrDisableCollider, so the two values must stay in step.
        /// </summary>
        private int disableOrEnableColliderEventGroup = 103;

        /// <summary>
        /// Index de la bulle pour le départ de la navigation
        /// </summary>
        public int idxStart = 1;

        private void OnDrawGizmos() {
            Gizmos.DrawIcon(transform.position, "icon_dialog.png", true);
        }

        private void Start() {
            // idxStart must be a valid index in texts, otherwise this throws.
            Text lastTextToNavigate = texts[idxStart];
            currentText = idxStart;

            // Init must run before BubbleTransition is read, since Init is what finds the
            // transition component on each bubble. Every bubble, the start one included, is hidden
            // here.
            foreach (Text dialogue in texts) {
                dialogue.Init();
                if (dialogue.BubbleTransition != null) {
                    dialogue.BubbleTransition.UpdateText(dialogue.Label);
                    dialogue.BubbleTransition.Hide();
                }
            }

            // Gestion du point de départ de la navigation
            lastTextToNavigate.BubbleTransition.UpdateText(lastTextToNavigate.Label, true);
            // The start bubble is shown after the loop so the hide above doesn't undo it; it needs
            // a BubbleTransition or this line throws.
            lastTextToNavigate.BubbleTransition.Show();
            RegisterListener();

        }

        #region EventManager listener interface

        public void RegisterListener() {
            // All three handlers are bound to eventGroup, and UnregisterListener removes them with
            // the same type, handler and group.
            Singleton<EventManager>.Instance.AddEventListener(EventType.CLOSE_BUBBLE_CLICKED, CloseBubbles, eventGroup);
            Singleton<EventManager>.Instance.AddEventListener(EventType.NEXT_BUBBLE_CLICKED, Navigation, eventGroup);
            Singleton<EventManager>.Instance.AddEventListener(EventType.PREVIOUS_BUBBLE_CLICKED, Navigation, eventGroup);
        }

        public void UnregisterListener() {
            if (Singleton<EventManager>.IsAlive()) {
                Singleton<EventManager>.Instance.RemoveEventListener(EventType.CLOSE_BUBBLE_CLICKED, CloseBubbles, eventGroup);
                Singleton<EventManager>.Instance.RemoveEventListener(EventType.NEXT_BUBBLE_CLICKED, Navigation, eventGroup);
                Singleton<EventManager>.Instance.RemoveEventListener(EventType.PREVIOUS_BUBBLE_CLICKED, Navigation, eventGroup);
            }
        }


        #endregion

        #region EventManager trigger interface

        /// <summary>
        /// Fermeture de la bulle
        /// </summary>
        private bool CloseBubbles(Event ev) {
            currentText = 0;
            foreach (Text text in texts) {
                if (text.BubbleTransition != null) {

                    // ENDED is sent only while processing texts[0], and only if that bubble has a
                    // transition. If the first bubble's transition is null, no ENDED event goes
                    // out.
                    if (text == texts[0]) {
                        text.BubbleTransition.StartAppear(null);
						
                        Singleton<EventManager>.Instance.Dispatch(new Event(this, EventType.BUBBLE_DIALOG_ENDED, null, disableOrEnableColliderEventGroup));
                    } else {
                        text.BubbleTransition.StartDisappear(null);
						
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Navigation entre les bulles
        /// </summary>
        private bool Navigation(Event ev) {
            int i;
            Text currentBubble;
            Text anotherBubble = null;

            // Any event other than NEXT, in practice PREVIOUS, steps backwards.
            i = ev.Type == EventType.NEXT_BUBBLE_CLICKED ? 1 : -1;
            
            // Stepping past an end closes instead of moving. With 3 bubbles and currentText 2,
            // NEXT gives 3 >= 3 and CloseBubbles resets to 0. PREVIOUS from 0 gives -1 and also
            // closes.
            if (currentText + i < 0 || currentText + i >= texts.Length)
                return CloseBubbles(ev);

            currentBubble = texts[currentText];
			
            if(currentText + i >= 0 && currentText + i < texts.Length)
                anotherBubble = texts[currentText + i];
			
			if (currentBubble.BubbleTransition != null) {
                // The outgoing bubble receives the incoming bubble's GameObject, and the incoming
                // one receives the outgoing bubble's at 312.
                currentBubble.BubbleTransition.StartDisappear((anotherBubble != null) ? anotherBubble.Bubble : null);
            }


            if (anotherBubble != null && anotherBubble.BubbleTransition != null) {
                anotherBubble.BubbleTransition.UpdateText(anotherBubble.Label);
                anotherBubble.BubbleTransition.StartAppear(currentBubble.Bubble);

            }

            // This is checked before currentText changes, so STARTED fires only when moving
            // forward off bubble 0; PREVIOUS from 0 has already closed above.
            if(currentText == 0){
                Singleton<EventManager>.Instance.Dispatch(new Event(this, EventType.BUBBLE_DIALOG_STARTED, null, disableOrEnableColliderEventGroup));
            }

            currentText += i;
            if (currentText >= texts.Length || currentText < 0)
                currentText = 0;
            
            return true;
        }

        #endregion

        #region Unity life cycle

        /// <summary>
        /// Destruction de l'instance de la scène
        /// </summary>
        public void OnDestroy() {
            UnregisterListener();
        }


        #endregion
        
        }
}
