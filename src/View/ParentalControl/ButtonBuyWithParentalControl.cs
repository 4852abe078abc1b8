/*
 * Store button gated by an arithmetic parental check. A click subscribes to
 * PARENTALCONTROL_VALIDATE, calls Utilities.DesactiveAllCollider and spawns the parental-control
 * prefab loaded in Start, handing it the returned collider list. When the popup dispatches its
 * answer, the handler unsubscribes. Only on "valid" does it open the store link chosen by the
 * running platform and, on Android, by whether the device model matches a Kindle pattern. Every
 * answer ends the request, so each click handles one answer.
 */
using UnityEngine;
using System.Text.RegularExpressions;

using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using System.Collections.Generic;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.ParentalControl
{
    [AddComponentMenu("VELRANIA/Controle Parental/Bouton avec un controle parental")]
    public class ButtonBuyWithParentalControl : MonoBehaviour, IEventListener
    {
        [SerializeField]
        public string urlApple;
        [SerializeField]
        public string urlAndroid;
		[SerializeField]
		public string urlKindle;
        [SerializeField]
        public string urlWp8;
        /// <summary>
        /// Patterns tested case-insensitively against SystemInfo.deviceModel; a single match counts
        /// as a Kindle.
        /// </summary>
        [SerializeField]
        public string[] expressionRegularForKindleModel;
        private GameObject controleParentale;

        public void Start()
        {
            // Loaded once; every click instantiates a new copy.
            controleParentale = (GameObject)Resources.Load(Config.PREFAB_CONTROLE_PARENTAL, typeof(GameObject));
        }

        public bool isKindle()
        {
            // With no patterns the device is never treated as a Kindle, so Android uses
            // urlAndroid.
            if (expressionRegularForKindleModel.Length == 0)
            {
                return false;
            }
            foreach (string pattern in expressionRegularForKindleModel)
            {
                if (Regex.IsMatch(SystemInfo.deviceModel, pattern, RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public void OnMouseUpAsButton()
        {
            Debug.Log("OnMouseUpAsButton");
            // Subscribed before the popup exists so its answer is heard.
            RegisterListener();
            List<GameObject> listColDesactivate = Utilities.DesactiveAllCollider(true,true);
            GameObject controle = (GameObject)Instantiate(controleParentale);
            // The popup keeps this list and passes it to Utilities.ReActiveAllCollider when it
            // closes.
            controle.GetComponentInChildren<ParentalControl>().ListColDesactivate = listColDesactivate;
        }

        public void OnClick()
        {
            Debug.Log("OnClick");
        }

        public void OnMouseDown()
        {
            Debug.Log("OnMouseDown");
        }

        bool ParentalControlValidate(Event evt)
        {
            // Unsubscribed first, so both "valid" and "notValid" end this request.
            UnregisterListener();
            if (evt.Data.ToString() == "valid")
            {
                // The Windows player and editor open the Android link. A platform matched by none
                // of these checks opens nothing.
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    Application.OpenURL(urlAndroid);
                }
				if (Application.platform == RuntimePlatform.Android)
				{
					if (isKindle()) 
					{
						Application.OpenURL (urlKindle);
					} 
					else 
					{
						Application.OpenURL (urlAndroid);
					}
				}
				// iPhone and the macOS players and editor open urlApple; the Metro and WP8 players
				// below open urlWp8.
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.OSXDashboardPlayer || Application.platform == RuntimePlatform.OSXEditor)
				{
                    Application.OpenURL(urlApple);
                }
                if (Application.platform == RuntimePlatform.MetroPlayerARM || Application.platform == RuntimePlatform.MetroPlayerX64 || Application.platform == RuntimePlatform.MetroPlayerX86 || Application.platform == RuntimePlatform.WP8Player)
                {
                    Application.OpenURL(urlWp8);
                }
            }
            return true;
        }

        public void RegisterListener()
        {
            Singleton<EventManager>.Instance.AddEventListener(EventType.PARENTALCONTROL_VALIDATE, this.ParentalControlValidate);
        }

        public void UnregisterListener()
        {
            if (Singleton<EventManager>.IsAlive())
            {
                Singleton<EventManager>.Instance.RemoveEventListener(EventType.PARENTALCONTROL_VALIDATE, this.ParentalControlValidate);
            }
        }

        public void OnDestroy()
        {
            UnregisterListener();
        }
    }
}
