/*
 * Turns a touch that begins and ends over this object into an OnTouchAsClick message carrying the
 * ending touch. Update follows one finger at a time through touchId: it records a finger whose
 * touch begins over the object, then watches that finger until it lifts or disappears.
 */
using UnityEngine;

using Velrania.Lib.Utils;

namespace Velrania.Lib.View.Button
{
    /// <summary>
    /// A class use to map touch to click
    /// </summary>
    [AddComponentMenu( "VELRANIA/Intéractions/Détecter le touch comme un clic" )]
    public class TouchAsClick : MonoBehaviour 
    {

        public bool crossObject = false;

        /// <summary>
        /// Holds the followed finger's id, or -1 when none is followed; while it is set, new
        /// touches are not examined.
        /// </summary>
        private int touchId = -1;

        public void Update()
        {
            if (Input.touchCount > 0)
            {
                if (this.touchId != -1)
                {
                    Touch? touch = TouchUtils.GetTouchByFingerId(this.touchId);
                    if (!touch.HasValue)
                    {
                        this.touchId = -1;
                    }
                    else
                    {
                        Touch t = touch.Value;
                        if (t.phase == TouchPhase.Ended)
                        {
                            this.touchId = -1;

                            // The end position is tested again, so lifting the finger off the
                            // object cancels the click.
                            if (TouchUtils.IsTouched(this.gameObject, t.position))
                            {
                                this.gameObject.SendMessage("OnTouchAsClick", t);
                            }
                        }
                    }
                }
                else
                {
                    foreach (Touch t in Input.touches)
                    {
                        if (t.phase == TouchPhase.Began && TouchUtils.IsTouched(this.gameObject, t.position, crossObject))
                        {
                            // When several touches begin over the object in the same frame, the
                            // last one in the list is kept.
                            this.touchId = t.fingerId;
                        }
                    }
                }
            }
        }
    }
}
