/*
 * Close button for the win popup, with ClosePopupBase's behaviour unchanged.
 */
using UnityEngine;
using Velrania.Lib.Utils;
using Velrania.Lib.Model.DataManager;

namespace Velrania.Lib.View.Popup
{
	public class ClosePopupWin : ClosePopupBase
	{
	
	}
}
