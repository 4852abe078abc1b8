using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Model.FormManager;
using Velrania.Lib.Utils;
using UnityEngine;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Button {

	/// <summary>
	///	Activer un bouton quand on reçoit une donnée précise
	///	
	///	Affecter à un bouton pour l'activer lors de la réception d'une valeur de formulaire précise.
	/// </summary>
    [AddComponentMenu("VELRANIA/Boutons/Activation sur un évènement")]
    public class EnableOnReceiveData : MonoBehaviour {

        /// <summary>
        /// ID de la donnée attendu.
        /// </summary>
        [SerializeField]
        private string dataID = string.Empty;

        /// <summary>
        /// Valeur attendu.
        /// </summary>
        [SerializeField]
        private string value = string.Empty;

        #region Unity life cycle

        /// <summary>
        /// Colliders start disabled and non-trigger at play time, so the button cannot be clicked
        /// until the expected form value arrives; the isPlaying check keeps edit-time objects
        /// untouched.
        /// </summary>
        private void Awake() {

            if (GetComponent<Collider2D>() != null && Application.isPlaying) {
                this.GetComponent<Collider2D>().isTrigger = false;
                this.GetComponent<Collider2D>().enabled = false;
            }

        }

        // Use this for initialization
        private void Start() {
            // Registration waits for Start so the event manager singleton exists, and an answer
            // dispatched before Start is missed.
            RegisterListener();
        }

        #endregion

        #region EventManager listener interface

        public void RegisterListener() {
            Singleton<EventManager>.Instance.AddEventListener(EventType.VALUE_CHANGE, ValueChange, EventGroup.FORM);
        }

        /// <summary>
        /// The IsAlive check avoids recreating the event manager while the scene is torn down.
        /// </summary>
        public void UnregisterListener() {

            if (Singleton<EventManager>.IsAlive()) {
                Singleton<EventManager>.Instance.RemoveEventListener(EventType.VALUE_CHANGE, ValueChange, EventGroup.FORM);
            }
        }

        #endregion

        #region TimerManager listener interface

        /// <summary>
        /// Changement de valeur du formulaire
        /// </summary>
        private bool ValueChange(Event ev) {
            FormData formData = ev.Data as FormData;
            // Only an exact string match of both the data ID and the value enables the collider; a
            // later non-matching value never disables it again.
            if (GetComponent<Collider2D>() != null && formData.DataID == this.dataID && formData.Value as string == this.value) {
                this.GetComponent<Collider2D>().isTrigger = true;
                this.GetComponent<Collider2D>().enabled = true;
            }
            // Always returns true whether or not the event matched.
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
