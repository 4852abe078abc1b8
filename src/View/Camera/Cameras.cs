/*
 * Sizes the orthographic camera on this object so its view never extends beyond the background,
 * and redoes this whenever the screen size changes.
 */
using Velrania.Lib.Model.DataManager;
using UnityEngine;

namespace Velrania.Lib.View.Camera {
	[AddComponentMenu("VELRANIA/Caméras/Camera dynamique")]
	public class Cameras : MonoBehaviour {
		private float currentWidth;
		private float currentHeight;

		private VelraniaProject velraniaProject;

		static int recursiveCall = 0;

		[ContextMenu ("Reset")]
		private void Awake() {
			velraniaProject = VelraniaProject.RecoverSettings();

			currentWidth = Screen.width;
			currentHeight = Screen.height;
			// orthographicSize is half the view height in world units. val1 makes the view as wide
			// as the background (width/pixelUnit units), and val2 makes it as tall. The smaller
			// one keeps both inside: 2048x1536 pixels at 100 per unit on a 16:9 screen gives val1
			// 5.76 and val2 7.68, so 5.76 is used.
			float val1 = velraniaProject.widthBackground / ((currentWidth/currentHeight) * 2 * velraniaProject.pixelUnit);
			float val2 = velraniaProject.heightBackground / (2f * velraniaProject.pixelUnit);
				if (val1 < val2) {
						camera.orthographicSize = val1;
				} else {
						camera.orthographicSize = val2;
				}
		}
		
		private void Update() {
			if(Screen.width != currentWidth || Screen.height != currentHeight) {
				currentWidth = Screen.width;
				currentHeight = Screen.height;
				float val1 = velraniaProject.widthBackground / ((currentWidth/currentHeight) * 2 * velraniaProject.pixelUnit);
				float val2 = velraniaProject.heightBackground / (2f * velraniaProject.pixelUnit);
				if (val1 < val2) {
						camera.orthographicSize = val1;
				} else {
						camera.orthographicSize = val2;
				}
			}
		}
	}
}
