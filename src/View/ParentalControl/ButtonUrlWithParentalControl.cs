/*
 * Web-link button gated by the parental check. A click subscribes to PARENTALCONTROL_VALIDATE,
 * calls Utilities.DesactiveAllCollider and spawns the popup with the returned list. The answer
 * unsubscribes the handler, and the inherited url is opened only for "valid".
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using Velrania.Lib.View.Button;
using System.Collections.Generic;
using Velrania.Lib.View.Popup;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.ParentalControl
{
	[AddComponentMenu("VELRANIA/Controle Parental/Bouton Ouvrir une page web avec un controle parental")]
	public class ButtonUrlWithParentalControl : ButtonUrl, IEventListener
	{
		private GameObject controleParentale;
		
		public void Start()
		{
			controleParentale = (GameObject)Resources.Load(Config.PREFAB_CONTROLE_PARENTAL, typeof(GameObject));
		}
		
		public override void OnMouseUpAsButton()
		{
			Debug.Log("click");
			RegisterListener();
			List<GameObject> listColDesactivate = Utilities.DesactiveAllCollider(true,true);
			GameObject controle = (GameObject)Instantiate(controleParentale);
			controle.GetComponentInChildren<ParentalControl>().ListColDesactivate = listColDesactivate;
		}
		
		bool ParentalControlValidate(Event evt)
		{
			UnregisterListener();
			// Opens nothing if url is null or empty, even after a valid answer; either way the
			// handler is already unsubscribed.
			if (url != null && url != string.Empty && evt.Data.ToString() == "valid")
			{
				Application.OpenURL(url);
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
