/*
 * Variant of ActionOnEvent that can wait a set number of seconds between an event arriving and Act
 * running.
 */
using UnityEngine;
using System.Collections;
using Velrania.Lib.Utils;
using Velrania.Lib.Model;

namespace Velrania.Lib.Model.EventManager
{
	public abstract class DelayActionOnEvent : ActionOnEvent
	{
		[Tooltip("Le délai entre la réception de l'évènement et l'exécution de l'action en seconde (0 = aucun délai)")]
		public float delay = 0f;
		
		public override bool OnReceiveEvent (Event ev)
		{
			// A zero or negative delay runs Act at once, inside the dispatch. Otherwise a
			// coroutine waits in scaled game time, so Act runs after the dispatch returns, and not
			// at all if the GameObject is destroyed or deactivated first.
			if(delay <= 0f) 
			{
				Act(ev);
			}
			else 
			{
				StartCoroutine("ActCoroutine", ev);
			}
			return true;
		}
		
		private IEnumerator ActCoroutine(Event ev)
		{
			yield return new WaitForSeconds(delay);
			Act(ev);
		}
	}
}
