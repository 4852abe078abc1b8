/*
 * Click target that opens its assigned win popup, doing nothing when none is assigned.
 */
using UnityEngine;

namespace Velrania.Lib.View.Popup
{
    [AddComponentMenu("VELRANIA/Popup/Bouton Ouverture d'une popup win")]
    public class OpenPopupWin : MonoBehaviour
    {
        public PopupWin popup;

        private void OnMouseUpAsButton()
        {
            if (popup != null)
            {
                popup.Open();
            }
        }
    }
}
