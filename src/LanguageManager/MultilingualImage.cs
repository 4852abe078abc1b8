/*
 * Shows exactly one of three child images (French, English or Chinese) by toggling their renderers
 * to match the current language. During play, Start reads the language once from the saved book,
 * and each LANG_CHANGE event updates it. The listener is registered in Awake and removed in
 * OnDestroy. Any other language, including a null value, falls back to the English image.
 */
using Velrania.Lib.Model.DataManager;
using DefaultModel = Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using UnityEngine;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;
namespace Velrania.Lib.LanguageManager {
    [AddComponentMenu("VELRANIA/Images/Image multilangues")]
    public class MultilingualImage : MonoBehaviour,IEventListener{

		/// <summary>
		/// Holds a SystemLanguage enum name such as "French". It stays null until Start runs in
		/// play mode or an event arrives.
		/// </summary>
		private string currentLanguage = null;
		public Transform imageFr;
		public Transform imageEn;
		public Transform imageCn;
		
        #region Unity life cycle

        private void Awake() {
			RegisterListener();
        }
		
		private void Start(){
			
			if (Application.isPlaying) {
				currentLanguage = DefaultModel.Book.RecoverBook().CurrentLanguage.ToString();
				Debug.Log("multiLangageImage lang = "+currentLanguage);
			}
			
			// This runs even when not playing; currentLanguage is then still null, so UpdateSprite
			// shows the English image.
			this.UpdateSprite();
		}

		void OnDestroy () {
			UnregisterListener();
		}
		

        #endregion
		
		#region EventManager listener interface

        public void RegisterListener() {
			Singleton<EventManager>.Instance.AddEventListener(EventType.LANG_CHANGE, ChangeLang);

		}

		public void UnregisterListener() {

			if (Singleton<EventManager>.IsAlive()) {
				Singleton<EventManager>.Instance.RemoveEventListener(EventType.LANG_CHANGE, ChangeLang);
			}
		}

        #endregion
        
        #region TimerManager listener interface

        /// <summary>
        /// Changement de langue
        /// </summary>
        private bool ChangeLang(Event ev) {
			// The payload is a SystemLanguage; its enum name is compared with the strings below.
			currentLanguage = ((SystemLanguage)ev.Data).ToString();
			this.UpdateSprite();
            return true;
        }

		/// <summary>
		/// The four checks are independent but at most one matches. For example, "German" fails the
		/// first three and hits the last, enabling only imageEn. All three transforms need a
		/// renderer.
		/// </summary>
		private void UpdateSprite(){
			if(currentLanguage == "French"){
				this.imageFr.renderer.enabled = true;
				this.imageEn.renderer.enabled = false;
				this.imageCn.renderer.enabled = false;
			}
			if(currentLanguage == "English"){
				this.imageFr.renderer.enabled = false;
				this.imageEn.renderer.enabled = true;
				this.imageCn.renderer.enabled = false;
			}

			if(currentLanguage == "Chinese"){
				this.imageFr.renderer.enabled = false;
				this.imageEn.renderer.enabled = false;
				this.imageCn.renderer.enabled = true;
			}

			if(currentLanguage != "French" && currentLanguage != "English" && currentLanguage != "Chinese"){
				this.imageFr.renderer.enabled = false;
				this.imageEn.renderer.enabled = true;
				this.imageCn.renderer.enabled = false;
			}
		}
        #endregion    
    }
}
