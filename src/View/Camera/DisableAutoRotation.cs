/*
 * At start, turns off autorotation to all four orientations so the screen keeps its current
 * orientation, and logs that orientation.
 */
using UnityEngine;

namespace Velrania.Lib.View.Camera {
	[AddComponentMenu("VELRANIA/Caméras/Désactiver l'autorotation de l'écran au démarrage")]
	public class DisableAutoRotation : MonoBehaviour {
		void Start() {
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Debug.Log ("[DisableAutoRotation] Autorotation as been disabled, current orientation is "+Screen.orientation); 
		}
	}
}
