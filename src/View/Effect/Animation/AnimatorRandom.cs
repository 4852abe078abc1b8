/*
 * Serializable min/max pair that draws an integer for the Animator parameter named by label.
 */
using UnityEngine;

namespace Velrania.Lib.View.Effect.Animation {
	[System.Serializable]
	public class AnimatorRandom {
		[SerializeField] private string label;
		
		[SerializeField]private int min;
		[SerializeField]private int max;
		private int value;
		
		public string Label {
			get {return label;}
		}
		
		public int Min {
			get {return min;}
			set {min = value;}
		}
		
		public int Max {
			get {return max;}
			set {max = value;}
		}
		
		public int Value {
			get {return value;}
		}

		public AnimatorRandom() { 
		
		}


		public void Generate() {
			// The int overload of Random.Range excludes its upper bound, hence max+1: min 1 and
			// max 3 give 1, 2 or 3.
			value = Random.Range(min, max+1);
		}

	}
}
