/*
 * Keeps integer parameters of the Animator on this object filled with random values from randoms,
 * drawn at start and again on changes in layer 0.
 */
using UnityEngine;

namespace Velrania.Lib.View.Effect.Animation {
	[RequireComponent(typeof(Animator))]
	[AddComponentMenu("VELRANIA/Animations/Triggers d'animation à valeur aléatoire")]
	public class RandomController : MonoBehaviour {
		private Animator anim;
		[SerializeField]
		private AnimatorRandom[] randoms;
		private bool lastState;
		private AnimatorStateInfo lastStateInfo;
		
		void Start() {
			anim = GetComponent<Animator>();
			GenerateRandoms();
		}
		
		void Update() {
			// Draws again on every transition frame, when a transition starts or ends, when the
			// state changes, or when the integer part of normalizedTime changes. The last case
			// means a looping state starts a new cycle, such as going from 0.9 to 1.1.
			if (anim.IsInTransition(0)
			    || lastState != anim.IsInTransition(0)
			    || (lastStateInfo.nameHash != anim.GetCurrentAnimatorStateInfo(0).nameHash
			    || (int)lastStateInfo.normalizedTime != (int)anim.GetCurrentAnimatorStateInfo(0).normalizedTime)) {
				GenerateRandoms();
				lastState = anim.IsInTransition(0);
				lastStateInfo = anim.GetCurrentAnimatorStateInfo(0);
			}
		}
		
		private void GenerateRandoms() {
			foreach (AnimatorRandom random in randoms) {
				random.Generate();
				// Entries without a label still draw a value but set nothing.
				if (random.Label != null) {
					anim.SetInteger(random.Label, random.Value);
				}
			}
		}
	}
}
