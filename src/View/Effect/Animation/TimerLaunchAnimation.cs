/*
 * Once duration seconds have passed, dispatches one CLICKED event with no data to groupEventTarget
 * through the EventManager singleton.
 */
using Velrania.Lib.Model.EventManager;
using UnityEngine;
using Velrania.Lib.Utils;
using EventType = Velrania.Lib.Model.EventManager.EventType;
using Event = Velrania.Lib.Model.EventManager.Event;

namespace Velrania.Lib.View.Effect.Animation {
	[AddComponentMenu("VELRANIA/Animations/Démarrer une animation après un délai")]
	public class TimerLaunchAnimation: DefaultDispatcher {
		public int duration;
		private float timeLeft;
		private bool alreadyLaunch=false ;
		
		private TimerLaunchAnimation(){
			eventType =  EventType.CLICKED;
			data = null;
		}

		public EventGroup GroupEventTarget
		{
			get { return groupEventTarget;}
			set { groupEventTarget = value ;}
		}
		
		void Start() {
			timeLeft = duration;
		}

		void launchAnim(){
			
			Singleton<EventManager>.Instance.Dispatch(new Event(this, eventType, data, groupEventTarget));
		}
		
		void Update() {
			timeLeft -= Time.deltaTime;
			// timeLeft must fall below zero, so with duration 0 it fires on the first frame.
			// alreadyLaunch limits it to one dispatch.
			if (timeLeft<0 && !alreadyLaunch) {
				Debug.Log ("[TimerLaunchAnimation] Launch animation.");
				alreadyLaunch=true;
				launchAnim();
			}
		}		
	}
}
