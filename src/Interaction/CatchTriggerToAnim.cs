/*
 * Plays an Animator trigger each time a CLICKED event for group EVENT_GROUP reaches the
 * EventManager singleton. Start registers the handler and OnDestroy removes it.
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using EventType = Velrania.Lib.Model.EventManager.EventType;
using Event = Velrania.Lib.Model.EventManager.Event;

namespace Velrania.Lib.Interaction {
	[AddComponentMenu("VELRANIA/Animation/Jouer anim quand evenement")]	
	public class CatchTriggerToAnim : MonoBehaviour, IEventListener
	{
		public int EVENT_GROUP=  0;
		public string triggerName;

		public bool enableOnce;
		Animator anim;
		
		void Start()
		{
			anim = GetComponent<Animator>();
			RegisterListener();
		}

		public void RegisterListener ()
		{
			Velrania.Lib.Utils.Singleton<EventManager>.Instance.AddEventListener(EventType.CLICKED, playAnim, EVENT_GROUP);

		}
		
		public void UnregisterListener()
		{
			if(Velrania.Lib.Utils.Singleton<EventManager>.IsAlive()){
				Velrania.Lib.Utils.Singleton<EventManager>.Instance.RemoveEventListener(EventType.CLICKED, playAnim, EVENT_GROUP);
			}
		}
		
		public void OnDestroy()
		{
			UnregisterListener();
		}

		private bool playAnim(Event eve) {

			// triggerName is hashed first, and the trigger is set by that hash, which names the
			// same Animator parameter.
			anim.SetTrigger(Animator.StringToHash(triggerName));
			

			// With enableOnce the handler removes itself after the first event, so the trigger
			// fires at most once.
			if (enableOnce)UnregisterListener();
			return true;
		}
	}
}
