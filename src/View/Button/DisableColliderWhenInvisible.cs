/*
 * Each frame, compares the material's alpha with the last value seen, and acts only when it has
 * changed. It then enables the 3D and 2D colliders if alpha is above zero and disables them at
 * zero, so a faded-out object stops taking clicks.
 */
using UnityEngine;
using Velrania.Lib.Utils;

namespace Velrania.Lib.View.Button
{
	[AddComponentMenu( "VELRANIA/Rendu/Désactiver le collider si invisible" )]
    [RequireComponent(typeof(Renderer))]
	public class DisableColliderWhenInvisible : MonoBehaviour {
		private Material  mat;
		private float  lastA = -1;
		
		// Use this for initialization
		void Start () {
			mat = gameObject.renderer.material;
		}
		
		// Update is called once per frame
		void Update () {
			if(lastA != mat.color.a) 
			{
				lastA = mat.color.a;
                if (gameObject.collider != null)
                {
                    gameObject.collider.enabled = lastA > 0;
                }
                if (gameObject.collider2D != null)
                {
                    gameObject.collider2D.enabled = lastA>0;
                }
            }
		}
    }
}
