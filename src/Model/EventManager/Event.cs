/*
 * An event key plus the dispatcher that sent it and a free-form payload. Because it is an
 * EventKey, EventManager uses it directly as the lookup key when dispatching to one group. The
 * constructor without a group targets EventGroup.ALL.
 */
using System;


namespace Velrania.Lib.Model.EventManager
{
	public class Event: EventKey
	{
		public const int DEFAULT_GROUP = 0;

		private IEventDispatcher source;
		private object data;
		public Event (IEventDispatcher source, EventType type, object data) : base(type, EventGroup.ALL)
		{
			this.data = data;
			this.source = source;
		}
		
		public Event (IEventDispatcher source, EventType type, object data, int group) : base(type, group)
		{
			this.data = data;
			this.source = source;
		}
		
		
		public Event (IEventDispatcher source, EventType type, object data, EventGroup group) : base(type, group)
		{
			this.data = data;
			this.source = source;
		}
		
		public object Data 
		{
			get {
				return this.data;
			}
			set {
				this.data = value;
			}
		}
		
		
		public IEventDispatcher Source 
		{
			get {
				return this.source;
			}
			set {
				this.source = value;
			}
		}
		
		public override string ToString ()
		{
			// For example, a MESSAGE event sent to group 1 prints "Event[MESSAGE,1]".
			return "Event[" + this.Type + "," + this.Group + "]";
		}
	}
}
