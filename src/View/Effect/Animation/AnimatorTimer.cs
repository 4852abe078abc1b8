/*
 * Serializable timer. Start records the time and picks a stop delay, and IsFinish then tells
 * whether that many seconds have passed.
 */
using System;
using UnityEngine;
namespace Velrania.Lib.View.Effect.Animation {
	[System.Serializable]
	public class AnimatorTimer {
		
		[SerializeField]protected string label;
		
		[SerializeField] protected float minTime;
		[SerializeField]protected float maxTime;//if superieur 0 = random
		
		private float startTime;		
		/// <summary>
		/// At -1, IsFinish already returns true before Start is called.
		/// </summary>
		private float stopTime=-1;

		public string Label {
			get {return label;}
		}

		public float MinTime {
			get {return minTime;}
		}

		public float MaxTime {
			get {return maxTime;}
		}

		public bool IsRandom {
			get{return maxTime>0;}
		}
		
		public AnimatorTimer() { 
		}
		
		public void Start() {
			startTime = Time.time;	
			// A maxTime above 0 draws the delay between minTime and maxTime, for example 1 to 3 s;
			// otherwise minTime is used as is.
			if (IsRandom) stopTime=UnityEngine.Random.Range (minTime, maxTime); else stopTime=minTime;
		}
		
		public bool IsFinish() {
			return (Time.time - startTime) >= stopTime;
		}
	}
}
