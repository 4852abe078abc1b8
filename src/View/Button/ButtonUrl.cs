/*
 * Logs every click and opens the configured url with the platform's default handler, skipping null
 * or empty values.
 */
using UnityEngine;

using Velrania.Lib.Utils;

namespace Velrania.Lib.View.Button
{
    [AddComponentMenu( "VELRANIA/Web/Bouton Ouvrir une page web" )]
    public class ButtonUrl : MonoBehaviour
    {
        [SerializeField]
		protected string url; 

		 public virtual void OnMouseUpAsButton()
		 {
            Debug.Log("[UI VELRANIA] UI Button URL is clicked", this);
            if (url != null && url != string.Empty)
            {
                Application.OpenURL(url);
            }
        }
	}
}
