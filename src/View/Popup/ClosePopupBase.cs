/*
 * Click target that closes its assigned popup; with no popup assigned, the click does nothing.
 */
using UnityEngine;

namespace Velrania.Lib.View.Popup
{
    [AddComponentMenu("VELRANIA/Popup/Bouton Fermeture d'une popup")]
    public class ClosePopupBase : MonoBehaviour
    {
        [SerializeField]
        protected PopupBase popup;

        public virtual void OnMouseUpAsButton()
        {
            if (popup != null)
            {
                popup.Close();
            }
        }
    }
}
