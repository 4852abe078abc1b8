/*
 * Page-change button that asks the parental check first. The click override subscribes to
 * PARENTALCONTROL_VALIDATE, calls Utilities.DesactiveAllCollider and spawns the popup with the
 * returned list. On a "valid" answer the handler runs the inherited click, and any answer
 * unsubscribes.
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using System.Collections.Generic;
using Velrania.Lib.View.Popup;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.ParentalControl
{
	[AddComponentMenu("VELRANIA/Controle Parental/Bouton Changer de page avec un controle parental")]
	[ExecuteInEditMode]
	public class ButtonChangePageWithParentalControl : Button.ButtonChangePage
	{
		private GameObject controleParentale;

		protected override void Start()
		{
			// The prefab is loaded before base.Start runs the inherited setup; with
			// ExecuteInEditMode this also runs in the editor.
			controleParentale = (GameObject)Resources.Load(Config.PREFAB_CONTROLE_PARENTAL, typeof(GameObject));
			base.Start();
		}

		protected override void OnMouseUpAsButton()
		{
			RegisterListenerCtrl();
			List<GameObject> listColDesactivate = Utilities.DesactiveAllCollider(true,true);
			GameObject controle = (GameObject)Instantiate(controleParentale);
			controle.GetComponentInChildren<ParentalControl>().ListColDesactivate = listColDesactivate;
		}

		bool ParentalControlValidate(Event evt)
		{
			UnregisterListenerCtrl();
			if (evt.Data.ToString() == "valid")
			{
				// Calls the inherited click directly, skipping this class's override that would
				// open the popup again.
				base.OnMouseUpAsButton();
			}
			return true;
		}
		
		public void RegisterListenerCtrl()
		{
			Singleton<EventManager>.Instance.AddEventListener(EventType.PARENTALCONTROL_VALIDATE, this.ParentalControlValidate);
		}
		
		public void UnregisterListenerCtrl()
		{
			if (Singleton<EventManager>.IsAlive())
			{
				Singleton<EventManager>.Instance.RemoveEventListener(EventType.PARENTALCONTROL_VALIDATE, this.ParentalControlValidate);
			}
		}
	}
}
