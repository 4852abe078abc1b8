/*
 * Watches layer 0 of the Animator each frame: when the current state's name hash changes, every
 * timer restarts and its trigger is reset; otherwise each finished timer with a label fires its
 * trigger and restarts.
 */
using UnityEngine;

namespace Velrania.Lib.View.Effect.Animation
{
	/// <summary>
	/// Contrôlleur d'animation avec délais paramétrable.
	/// </summary>
	[AddComponentMenu("VELRANIA/Animations/Triggers d'animation temporels")]
	[RequireComponent(typeof(Animator))]
	public class TimeController : MonoBehaviour
	{

		Animator anim;
		[SerializeField]
		AnimatorTimer[] timers;

		/// <summary>
		/// Starts as a default struct with hash 0, so the first Update with a nonzero state hash
		/// starts the timers.
		/// </summary>
		AnimatorStateInfo lastState;

		// Use this for initialization
		void Start()
		{
			anim = GetComponent<Animator>();
		}

		// Update is called once per frame
		void Update()
		{
			AnimatorStateInfo current = anim.GetCurrentAnimatorStateInfo(0);
			if (lastState.nameHash != current.nameHash)
			{
				lastState = current;
				StartTimers();
			}
			else
			{
				CheckTimers();
			}
		}

		void StartTimers()
		{
			foreach (AnimatorTimer at in timers)
			{
				at.Start();
				if (at.Label != null)
				{
					anim.ResetTrigger(at.Label);
				}
			}
		}

		void CheckTimers()
		{
			foreach (AnimatorTimer at in timers)
			{
				if (at.IsFinish() && at.Label != null)
				{
					anim.SetTrigger(at.Label);
					// Restarting lets the same timer fire again while the state lasts.
					at.Start();
				}
			}
		}
	}
}
