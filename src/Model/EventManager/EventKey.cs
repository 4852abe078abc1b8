/*
 * Identifies a listener slot by event type and group. Hashing and equality both use one packed
 * int, so two keys with the same type and the same low 12 bits of group are equal.
 */
using System;

namespace Velrania.Lib.Model.EventManager
{
	public class EventKey
	{
		private EventType type;
		private int group;
		
		public EventKey (EventType type, int group)
		{
			this.type = type;
			this.group = group;
		}
		
		public EventKey (EventType type, EventGroup group) : this(type, (int) group)
		{
		}
		
		
		public EventType Type 
		{
			get {
				return this.type;
			}
		}
		
		
		public int Group 
		{
			get {
				return this.group;
			}
		}
		
		public override int GetHashCode ()
		{
			// The type goes above bit 12 and the group fills the low 12 bits: type 3 with group 2
			// gives 3 << 12 | 2 = 12290.
			return ((int) this.type << 12) | (this.group & 4095);
		}
		
		public override bool Equals (object obj)
		{
			if (obj == null || ! (obj is EventKey)) return false;
			return this.GetHashCode () == obj.GetHashCode ();
		}
	}
}
