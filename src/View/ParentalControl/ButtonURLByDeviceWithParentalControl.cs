/*
 * URL button that opens its device-specific link only after the parental check. A click subscribes
 * to PARENTALCONTROL_VALIDATE, calls Utilities.DesactiveAllCollider and spawns the popup with the
 * returned list. The answer unsubscribes the handler and, when it is "valid", runs the inherited
 * OpenURLByDevice.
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
	[AddComponentMenu("VELRANIA/Controle Parental/Bouton ouvrir URL selon périphérique avec controle parental")]
	public class ButtonURLByDeviceWithParentalControl : ButtonURLByDevice, IEventListener
	{
		private GameObject controleParentale;
		
		public void Start()
		{
			controleParentale = (GameObject)Resources.Load(Config.PREFAB_CONTROLE_PARENTAL, typeof(GameObject));
		}
		
		public override void OnMouseUpAsButton()
		{
			RegisterListener();
			List<GameObject> listColDesactivate = Utilities.DesactiveAllCollider(true,true);
			GameObject controle = (GameObject)Instantiate(controleParentale);
			controle.GetComponentInChildren<ParentalControl>().ListColDesactivate = listColDesactivate;
		}
		
		bool ParentalControlValidate(Event evt)
		{
			// Unsubscribing before the check means a "notValid" answer also ends the request; the
			// next click subscribes again.
			UnregisterListener();
			if (evt.Data.ToString() == "valid")
			{
				OpenURLByDevice();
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
