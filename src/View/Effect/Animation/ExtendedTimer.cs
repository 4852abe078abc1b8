/*
 * AnimatorTimer whose Label can also be set, through a property that hides the base class's
 * read-only one.
 */
using UnityEngine;

namespace Velrania.Lib.View.Effect.Animation {
	[System.Serializable]
	public class ExtendedTimer : AnimatorTimer {
		public ExtendedTimer() { 
		}
		
		public ExtendedTimer(string animationName)	{
		}
		
		public new string Label
		{
			get { return label;}
			set { label = value;}
		}
	}
}
