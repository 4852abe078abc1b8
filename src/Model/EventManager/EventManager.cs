/*
 * Routes events from dispatchers to registered handlers, keyed by event type and group. Handlers
 * that share a key are merged into one multicast delegate. Dispatch enumerates the handler
 * dictionary, so while any dispatch runs, additions and removals go into two pending dictionaries
 * instead. LaterAction applies those once no dispatch is active, removals first, then additions.
 * An event with group zero or below reaches every handler of its type in any group; any other
 * group reaches only the exact type and group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Velrania.Lib.Utils;


namespace Velrania.Lib.Model.EventManager
{
	public class EventManager : Singleton<EventManager>
	{
		/// <summary>
		/// A key stays in the dictionary after its last handler is removed and then maps to null.
		/// </summary>
		private Dictionary<EventKey, EventHandler> handlers;
		private Dictionary<EventKey, EventHandler> handlersToRemove;
		private Dictionary<EventKey, EventHandler> handlersToAdd;
		/// <summary>
		/// How many Dispatch calls are running; nested calls still defer changes.
		/// </summary>
		private int dispatchDepth;
		
		public EventManager () : base()
		{
			this.handlers = new Dictionary<EventKey, EventHandler> ();
			this.handlersToRemove = new Dictionary<EventKey, EventHandler> ();
			this.handlersToAdd = new Dictionary<EventKey, EventHandler> ();
		}
		
		
		private void AddEventListener(EventKey key, EventHandler handler)
		{
			lock(this.handlers)
			{
				if (! this.handlers.ContainsKey (key)) 
				{
					this.handlers.Add (key, handler);
				} 
				else 
				{
					// Combine appends, so a key's handlers run in registration order, and a method
					// added twice runs twice.
					this.handlers [key] = (EventHandler) Delegate.Combine (this.handlers [key], handler);
				}
			}
		}
		
		/**
		 *  Ajoute un objet écouteur d'évènement à un groupe particulier
		 *  type = le type d'évènement
		 *  handler = la méthode de l'objet appelé
		 *  group = un E_EventGroup auquel l'émétteur appartient
		 */
		public void AddEventListener(EventType type, EventHandler handler, int group)
		{
			EventKey key = new EventKey(type, group);
			// Changing the dictionary while Dispatch enumerates it would make the enumeration
			// throw, so changes made from inside a handler are queued.
			if(this.dispatchDepth > 0)
				this.AddEventListenerLater(key, handler);
			else
				this.AddEventListener(key, handler);
		}

	
		public void AddEventListener(EventType type, EventHandler handler, EventGroup group)
		{
			this.AddEventListener(type, handler, (int) group);
		}

		
		/**
		 *  Idem mais écoute dans le groupe no_group (aucun groupe)
		 */
		public void AddEventListener(EventType type, EventHandler handler)
		{
			this.AddEventListener(type, handler, EventGroup.ALL);
		}
		
		public void AddEventListenerLater(EventKey key, EventHandler handler)
		{
			lock(this.handlersToAdd)
			{
				Debug.Log("[EventManager] AddEventListenerLater : Try to add event listener inside an handler", this);
				if (this.handlersToAdd.ContainsKey(key))
					this.handlersToAdd[key] = (EventHandler) Delegate.Combine(this.handlersToAdd[key], handler);
				else
					this.handlersToAdd.Add(key, handler);
			}
		}
		
		private void RemoveEventListener(EventKey key, EventHandler handler)
		{
			lock(this.handlers)
			{
				if (this.handlers.ContainsKey (key)) 
				{
					// Delegate.Remove drops the last matching occurrence and yields null when none
					// remain; Invoke skips such null entries.
					this.handlers [key] = (EventHandler) Delegate.Remove (this.handlers [key], handler);
				}
			}
		}
		
		public void RemoveEventListener(EventType type, EventHandler handler, int group)
		{
			EventKey key = new EventKey(type, group);
			if(this.dispatchDepth > 0)
				this.RemoveEventListenerLater(key, handler);
			else
				this.RemoveEventListener(key, handler);
		}
		
		
		public void RemoveEventListener(EventType type, EventHandler handler, EventGroup group)
		{
			this.RemoveEventListener(type, handler, (int) group);
		}
		
		public void RemoveEventListener(EventType type, EventHandler handler)
		{
			// Without a group, this removes the handler that the two-argument AddEventListener
			// registered under EventGroup.ALL.
			this.RemoveEventListener(type, handler, EventGroup.ALL);
		}
		
		public void RemoveEventListenerLater(EventKey key, EventHandler handler)
		{
			lock(this.handlersToRemove)
			{
				Debug.Log("[EventManager] RemoveEventListenerLater : Try to remove event listener inside an handler", this);
				if (this.handlersToRemove.ContainsKey(key))
					this.handlersToRemove[key] = (EventHandler) Delegate.Combine(this.handlersToRemove[key], handler);
				else
					this.handlersToRemove.Add(key, handler);
			}
		}
		
		private void Invoke(EventHandler handler, Event ev)
		{
			// Handler return values are ignored.
			if(handler != null) handler(ev);
		}

		
		public void Dispatch(Event ev)
		{
			this.dispatchDepth++;
			try
			{
			/* Envoi un message à tous les groupes */
			if(ev.Group <= 0)
			{
				// Broadcast checks every key, so a type registered in three groups runs three
				// delegates for one event.
				foreach(KeyValuePair<EventKey, EventHandler> handlerPair in this.handlers)
				{
					EventKey key = handlerPair.Key;
					if(key.Type == ev.Type)
					{
						this.Invoke(handlerPair.Value, ev);		
						
					}
				}
			}
			/* Envoi un message à un groupe particulier */
			else
			{
				// Event is an EventKey, so this lookup matches only the key with the same type and
				// group.
				if (this.handlers.ContainsKey (ev))
				{
					this.Invoke (this.handlers[ev], ev);
				}
			}
			}
			finally
			{
				// Lowered even when a handler throws, so later changes are not queued forever.
				this.dispatchDepth--;
			}
		}
		
		private void LaterAction()
		{
			if(this.dispatchDepth > 0) return;
			lock(this.handlersToRemove)
			{
				if(this.handlersToRemove.Count > 0)
				{
					Debug.Log ("[EventManager] Execute remove later", this);
					foreach(KeyValuePair<EventKey, EventHandler> pair in this.handlersToRemove)
					{
						// The queued value may combine several handlers, so each one is removed
						// separately from the live delegate.
						foreach(Delegate single in pair.Value.GetInvocationList())
						{
							this.RemoveEventListener(pair.Key, (EventHandler) single);
						}
					}
					this.handlersToRemove.Clear();
				}
			}
			// Because removals run first, a handler queued for both removal and addition in the
			// same pass ends up registered.
			lock(this.handlersToAdd)
			{
				if(this.handlersToAdd.Count > 0)
				{
					Debug.Log ("[EventManager] Execute add later", this);
					foreach(KeyValuePair<EventKey, EventHandler> pair in this.handlersToAdd)
					{
						this.AddEventListener(pair.Key, pair.Value);
					}
					this.handlersToAdd.Clear();
				}
			}
		}
		
		public void LateUpdate()
		{
			this.LaterAction();
		}
	}
}
