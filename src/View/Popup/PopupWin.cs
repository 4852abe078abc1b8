/*
 * Adds nothing to PopupBase; gives the win popup its own component type.
 */
using UnityEngine;

namespace Velrania.Lib.View.Popup
{
    [AddComponentMenu("VELRANIA/Popup/Popup win")]
    public class PopupWin : PopupBase
    {
    }
}
