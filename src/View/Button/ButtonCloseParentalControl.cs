/*
 * On click, closes the first ParentalControl found in the scene. One must exist, or the call on
 * the null result throws.
 */
using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.View.ParentalControl;

namespace Velrania.Lib.View.Button
{
    [RequireComponent(typeof(Collider2D))]
    public class ButtonCloseParentalControl : MonoBehaviour
	{
        public virtual void OnMouseUpAsButton()
        {

            FindObjectOfType<Velrania.Lib.View.ParentalControl.ParentalControl>().Close();

        }

    }
}
