using System.Collections;
using UnityEngine;
using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.SoundAndTransitionManager
{
    /// <summary>
    /// Loads the level asked by TRANSITION_BEFORE_SCENE_CHANGE, by name when the name is not empty,
    /// else the current level's index plus the offset, and sends TRANSITION_AFTER_SCENE_CHANGE once
    /// a level has started. The page buttons reach it, so a scene needs no extra setup.
    /// </summary>
    public class TransitionManager : Singleton<TransitionManager>, IEventDispatcher, IEventListener
    {
        private void Awake()
        {
            RegisterListener();
        }

        private void Start()
        {
            StartCoroutine(EndSceneChange());
        }

        private void OnLevelWasLoaded(int level)
        {
            StartCoroutine(EndSceneChange());
        }

        /// <summary>
        /// Waits one frame, so the level's objects have run their Start.
        /// </summary>
        private IEnumerator EndSceneChange()
        {
            yield return null;
            EventManager.Instance.Dispatch(new Event(this, EventType.TRANSITION_AFTER_SCENE_CHANGE, Application.loadedLevelName));
        }

        /// <summary>
        /// The data is { sceneToChangeStr, sceneToChangeInt.ToString() }, as ButtonChangePage sends it.
        /// </summary>
        private bool ChangeScene(Event ev)
        {
            string[] target = (string[])ev.Data;
            if (!string.IsNullOrEmpty(target[0]))
                Application.LoadLevel(target[0]);
            else
                Application.LoadLevel(Application.loadedLevel + int.Parse(target[1]));
            return true;
        }

        public void RegisterListener()
        {
            EventManager.Instance.AddEventListener(EventType.TRANSITION_BEFORE_SCENE_CHANGE, ChangeScene);
        }

        public void UnregisterListener()
        {
            if (Singleton<EventManager>.IsAlive())
                EventManager.Instance.RemoveEventListener(EventType.TRANSITION_BEFORE_SCENE_CHANGE, ChangeScene);
        }

        public void OnDestroy()
        {
            UnregisterListener();
        }
    }
}
