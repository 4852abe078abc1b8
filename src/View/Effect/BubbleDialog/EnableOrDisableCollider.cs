/*
 * Keeps an object's 2D collider off while a bubble dialog is in progress and turns it on once the
 * dialog ends. The collider is disabled in Awake during play. A single handler receives both
 * BUBBLE_DIALOG_STARTED and BUBBLE_DIALOG_ENDED on group 103, the group Dialog uses when it
 * dispatches them.
 */
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using UnityEngine;
using Debug = System.Diagnostics.Debug;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;


namespace Velrania.Lib.View.Effect.BubbleDialog {
    [AddComponentMenu("VELRANIA/Boutons/Bulles de dialogues/Activer ou desactiver un collider")]
    public class EnableOrDisableCollider : MonoBehaviour {

        
        /// <summary>
        /// Group de l'event
        /// </summary>
        private int eventGroupTarget = 103;

        #region Unity life cycle

        /// <summary>
        /// Because the collider starts disabled, the object gets no mouse events until the first
        /// ENDED event arrives.
        /// </summary>
        private void Awake() {
            if (GetComponent<Collider2D>() != null && Application.isPlaying) {
                this.GetComponent<Collider2D>().isTrigger = false;
                this.GetComponent<Collider2D>().enabled = false;
            }
        }

        private void Start() {
            RegisterListener();
        }

        #endregion

        #region EventManager listener interface

        public void RegisterListener() {
            // Both events go to the same handler, which tells them apart by ev.Type.
            Singleton<EventManager>.Instance.AddEventListener(EventType.BUBBLE_DIALOG_ENDED, enableCollider, eventGroupTarget);
            Singleton<EventManager>.Instance.AddEventListener(EventType.BUBBLE_DIALOG_STARTED, enableCollider, eventGroupTarget);

        }

        public void UnregisterListener() {
            if (Singleton<EventManager>.IsAlive()) {
                Singleton<EventManager>.Instance.RemoveEventListener(EventType.BUBBLE_DIALOG_ENDED, enableCollider, eventGroupTarget);
                Singleton<EventManager>.Instance.RemoveEventListener(EventType.BUBBLE_DIALOG_STARTED, enableCollider, eventGroupTarget);
            }
        }

        #endregion

        #region EventManager trigger interface

        /// <summary>
        /// Activation ou desactivation du collider du bouton
        /// </summary>
        private bool enableCollider(Event ev) {
            // Without a Collider2D, or for any other event type, nothing changes; every path
            // returns true.
            if (GetComponent<Collider2D>() != null) {
                if (ev.Type == EventType.BUBBLE_DIALOG_ENDED) {
                    // ENDED re-enables the collider as a trigger; STARTED below reverses both
                    // settings.
                    this.GetComponent<Collider2D>().isTrigger = true;
                    this.GetComponent<Collider2D>().enabled = true;
                    return true;
                } else if (ev.Type == EventType.BUBBLE_DIALOG_STARTED) {
                    this.GetComponent<Collider2D>().isTrigger = false;
                    this.GetComponent<Collider2D>().enabled = false;
                    return true;
                }
            }
            return true;
        }


        /// <summary>
        /// Destruction de l'instance de la scène
        /// </summary>
        public void OnDestroy() {
            // Removal is skipped when the EventManager singleton is no longer alive, as checked in
            // UnregisterListener.
            UnregisterListener();
        }


        #endregion
    }
}
