/*
 * Shows imageA and hides imageB when the object starts, swaps them while the mouse is held down
 * over its collider, and swaps them back on release. Only the renderers are toggled, so both
 * objects stay active throughout.
 */
using UnityEngine;

namespace Velrania.Lib.Interaction
{
    [AddComponentMenu( "VELRANIA/Images/Alterner deux images si touche" )]
    
    [ExecuteInEditMode()]
    
    public class SwitchVisibilityOnTouch : MonoBehaviour
    {
        
        // variables
        public bool showB = false;
        public GameObject imageA;
        public GameObject imageB;
        
        public SwitchVisibilityOnTouch()
        {

        }
        
        private void Start()
        {
            imageA.renderer.enabled = true;
            imageB.renderer.enabled = false;
		}
        
        private void OnMouseDown()
        {
            imageA.renderer.enabled = false;
            imageB.renderer.enabled = true;
		}
        
        private void OnMouseUp()
        {
            imageA.renderer.enabled = true;
            imageB.renderer.enabled = false;
		}
    }
}
