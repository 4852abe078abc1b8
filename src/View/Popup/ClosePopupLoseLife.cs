/*
 * Close button for the lose-life popup; its click override only runs the base close.
 */
using UnityEngine;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;

namespace Velrania.Lib.View.Popup
{
	public class ClosePopupLoseLife : ClosePopupBase, IEventDispatcher
	{
		public override void OnMouseUpAsButton ()
		{
			base.OnMouseUpAsButton ();
		}
	}
}
