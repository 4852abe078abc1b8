using Velrania.Lib.Model.DataManager;
using DefaultModel = Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Model.FormManager;
using Velrania.Lib.Utils;
using UnityEngine;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Effect.Form {

	/// <summary>
	///	Afficher un élément quand on reçoit une donnée précise
	///	
	///	Affecter à un élément pour l'afficher lors de la réception d'une valeur de formulaire précise.
	/// </summary>
	[AddComponentMenu("VELRANIA/Formulaire/Apparition à la réception d'une donnée")]
	public class AppearOnReceiveData : MonoBehaviour, IEventListener {

		/// <summary>
		/// Group the listener subscribes to; it must match the group the form dispatches on, FORM
		/// by default.
		/// </summary>
		[SerializeField]
		private EventGroup eventGroup = EventGroup.FORM;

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

		/// <summary>
		/// Langue de l'image à afficher.
		/// </summary>
		[SerializeField]
		private SystemLanguage lang = SystemLanguage.French;

		/// <summary>
		/// When true, a matching answer shows the element only if the book's current language
		/// equals the name of lang, such as "French".
		/// </summary>
		[SerializeField]
		private bool mustUseLang = true;

		#region Unity life cycle

		/// <summary>
		/// The renderer is hidden at play time until a matching form value arrives.
		/// </summary>
		private void Awake() {

			if (this.renderer != null && Application.isPlaying) {
				this.renderer.enabled = false;
			}
		}

		private void Start() {
			RegisterListener();
		}

		#endregion

		#region EventManager listener interface

		public void RegisterListener() {
			Singleton<EventManager>.Instance.AddEventListener(EventType.VALUE_CHANGE, ValueChange, eventGroup);
		}

		public void UnregisterListener() {

			if (Singleton<EventManager>.IsAlive()) {
				Singleton<EventManager>.Instance.RemoveEventListener(EventType.VALUE_CHANGE, ValueChange, eventGroup);
			}
		}

		#endregion

		#region TimerManager listener interface
		
		/// <summary>
		/// Changement de valeur du formulaire
		/// </summary>
		private bool ValueChange(Event ev) {
			FormData formData = ev.Data as FormData;

			// Events for other data IDs are ignored and leave the current visibility as it is.
			if (this.renderer != null && formData.DataID == this.dataID) {

				if (formData.Value as string == this.value) {
					if(mustUseLang == true){
						// Compares the enum name with the stored language string, so both must use
						// the same spelling, such as "English".
						if(lang.ToString() == DefaultModel.Book.GetCurrentLanguage()){
							this.renderer.enabled = true;
						}else{
							this.renderer.enabled = false;
						}
					}else{
						this.renderer.enabled = true;	
					}
				} else {
					// A different value for the same data ID hides the element again, so it
					// follows the latest answer.
					this.renderer.enabled = false;
				}
			}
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
