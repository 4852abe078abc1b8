/*
 * Sets Config.FIRST_SCENE as the target and starts the scene-change coroutine directly. This skips
 * both the validity check and the shared fade flag that the base click tests, so it fires even
 * while a transition is pending.
 */
using UnityEngine;


using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.View.Button
{
	[AddComponentMenu( "VELRANIA/Pages et scènes/Bouton ouvre la premiére page depuis un bundle " )]
    [ExecuteInEditMode()]
    [RequireComponent(typeof(Collider2D))]
    public class ButtonLoadPageHomeBundle : ButtonLoadPageHome
    {

        protected override void OnMouseUpAsButton()
        {
            SetFollowingScene(Config.FIRST_SCENE);
            StartCoroutine(ChangeSceneCoroutine());
        }

    }
}
