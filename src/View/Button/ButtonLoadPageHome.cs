/*
 * Retargets the inherited change-page button to Config.FIRST_SCENE on each click, then runs the
 * base click, so its validity check and shared fade flag still apply.
 */
using UnityEngine;


using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;

namespace Velrania.Lib.View.Button
{
    [AddComponentMenu( "VELRANIA/Pages et scènes/Bouton ouvre la premiére page" )]
    [ExecuteInEditMode()]
    [RequireComponent(typeof(Collider2D))]
    public class ButtonLoadPageHome : ButtonChangePage
	{

        protected override void OnMouseUpAsButton()
        {
            SetFollowingScene(Config.FIRST_SCENE);
            
            base.OnMouseUpAsButton();
		}

    }
}
