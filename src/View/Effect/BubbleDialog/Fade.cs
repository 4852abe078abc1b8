/*
 * An ActionOnEvent subclass with inspector-set fade settings: an int duration and start and end
 * Color32 values. Its Act override takes an event and has an empty body.
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using Event = Velrania.Lib.Model.EventManager.Event;
namespace Velrania.Lib.View.Effect.BubbleDialog {
	public class Fade : ActionOnEvent {
		[SerializeField]
		private int duration = 0;
		[SerializeField]
		private Color32 startColor = new Color32();
		[SerializeField]
		private Color32 endColor = new Color32();

		public Fade () {

		}

		public override void Act (Event ev) {
		}
	}
}
