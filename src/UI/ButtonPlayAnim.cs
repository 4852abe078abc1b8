/*
 * Fires one Animator trigger, named in whichAnim, each time the object is clicked. The name is
 * hashed once at start, and the Animator on the same object is cached then.
 */
using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;

namespace Velrania.Lib.UI
{
    [AddComponentMenu( "VELRANIA/Animation/Lancer une animation au clic" )]
    [ExecuteInEditMode()]
    [RequireComponent(typeof(Collider2D))]
    public class ButtonPlayAnim : MonoBehaviour
	{
		private Animator anim;
		public string whichAnim;
		private int animHash ;
		
		// Use this for initialization
		void Start () {
			animHash = Animator.StringToHash(whichAnim);
			anim = GetComponent<Animator>();

            // Adds a trigger BoxCollider2D when none is present, since mouse events need a
            // collider to reach this object.
            if (GetComponent<Collider2D>() == null)
            {
                this.gameObject.AddComponent(typeof (BoxCollider2D));
                GetComponent<Collider2D>().isTrigger = true;
            }
		}

        private void OnMouseUpAsButton()
        {
            anim.SetTrigger( animHash );
		}
    }
}
