/*
 * Adds nothing to PopupBase; gives the lose popup its own component type.
 */
using UnityEngine;

namespace Velrania.Lib.View.Popup
{
    [AddComponentMenu("VELRANIA/Popup/Popup lose")]
    public class PopupLose : PopupBase
    {
    }
}
