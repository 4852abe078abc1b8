/*
 * Requires a legacy Animation component and holds a serialized ExtendedTimer list for the
 * inspector.
 */
using UnityEngine;

namespace Velrania.Lib.View.Effect.Animation {
	[RequireComponent(typeof(UnityEngine.Animation))]
	public class EasyRandomAnimation : MonoBehaviour {
		[SerializeField]
		private ExtendedTimer[] animations;
	}

}
