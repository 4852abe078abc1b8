/*
 * Starts a scene change on click by dispatching TRANSITION_BEFORE_SCENE_CHANGE with the target
 * scene, then blocks further changes until TRANSITION_AFTER_SCENE_CHANGE arrives. The target is
 * held as either a name or an integer offset, set through the two SetFollowingScene overloads so
 * that only one is meaningful at a time. A static flag shared by every instance gates clicks:
 * Awake raises it in play mode, the coroutine raises it before dispatching, and the listener
 * registered in Start clears it.
 */
using UnityEngine;
using System.Collections;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.SoundAndTransitionManager;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Button
{
    [AddComponentMenu( "VELRANIA/Pages et scènes/Bouton Changer de page" )]
    [ExecuteInEditMode()]
    [RequireComponent(typeof(Collider2D))]
    public class ButtonChangePage : MonoBehaviour , IEventDispatcher
	{
        [SerializeField]
        [HideInInspector]
        protected string sceneToChangeStr;
        [SerializeField]
        [HideInInspector]
        protected int sceneToChangeInt;

        [HideInInspector]
        public static bool sceneIsFade = false;

        void Awake() 
	    {
        // Raised on each load in play mode, so no click starts a change until the after-change
        // event clears it.
        if (Application.isPlaying) {
                sceneIsFade = true;
            }
	    }

        protected bool FollowingSceneIsValid() 
        {
            // Example: SetFollowingScene(2) gives offset 2 and a null name, so this returns true;
            // SetFollowingScene("") gives offset 0 and an empty name, so it returns false.
            return sceneToChangeInt != 0 || !string.IsNullOrEmpty(sceneToChangeStr);
        }

        protected virtual void OnMouseUpAsButton()
        {
            if (FollowingSceneIsValid() && !sceneIsFade) 
            {
                StartCoroutine(ChangeSceneCoroutine());
            }
		}

        protected IEnumerator ChangeSceneCoroutine()
        {
            sceneIsFade = true;
             // The flag is set before this one-frame wait, so a second click in the same frame is
             // already refused.
             yield return null;
            Debug.Log("[CLICK CHANGE]");
            EventManager.Instance.Dispatch(new Event(this, EventType.TRANSITION_BEFORE_SCENE_CHANGE, new string[]{sceneToChangeStr, sceneToChangeInt.ToString()}));
        }
		
        protected virtual void OnClick()
        {
            OnMouseUpAsButton();
        }

        private bool EndSceneChange(Event ev){
            sceneIsFade = false;
            return true;
        }

        public void SetFollowingScene(int offset)
        {
            sceneToChangeInt = offset;
            sceneToChangeStr = null;
        }

        public void SetFollowingScene(string sceneName)
        {
            sceneToChangeStr = sceneName;
            sceneToChangeInt = 0;
        }

        public object GetFollowingScene()
        {
            if (!string.IsNullOrEmpty(sceneToChangeStr))
            {
                return  sceneToChangeStr;
            }
            return sceneToChangeInt;
        }

        /// <summary>
        /// Listens for the end of a scene change, which the transition manager sends once a level has
        /// started; reaching its instance creates it when the scene has none.
        /// </summary>
        protected virtual void Start ()
        {
            if (Application.isPlaying) {
                EventManager.Instance.AddEventListener(EventType.TRANSITION_AFTER_SCENE_CHANGE, EndSceneChange);
                TransitionManager.Instance.enabled = true;
            }
        }

        public void OnDestroy()
        {
            if (Singleton<EventManager>.IsAlive())
                EventManager.Instance.RemoveEventListener(EventType.TRANSITION_AFTER_SCENE_CHANGE, EndSceneChange);
        }

    }
}
