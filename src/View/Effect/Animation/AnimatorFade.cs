/*
 * Fades the alpha of every child renderer's material in or out. StartAppear, StartDisappear and
 * Toggle stop any running Fade coroutine and let InitFade take the current alpha as the start
 * value and choose the target and duration. They then restart Fade, which lerps over time and sets
 * the exact target at the end.
 */
using System.Collections;
using UnityEngine;

namespace Velrania.Lib.View.Effect.Animation {
	[AddComponentMenu("VELRANIA/Animations/Animation de fondu alpha (entrée ou sortie)")]
	public class AnimatorFade : MonoBehaviour {
		private bool isFading;
		private float a1;
		private float a2;
		private float startTime;
		private float fadeDuration;
		private Renderer []renderers;
		
		[SerializeField]
		private float inDuration=0.5f;
		[SerializeField]
		private float outDuration=0.5f;
		
		[SerializeField]
		private bool startHidden=true;
		
		void Awake() {
			renderers= GetComponentsInChildren<Renderer>();
			if (startHidden) 
				SetAlpha(0);
		}
		
		/// <summary>
		/// The first renderer stands for all of them; with no renderers, alpha counts as 1.
		/// </summary>
		float GetCurrentAlpha() {
			if (renderers.Length > 0) {
				return renderers[0].material.color.a;
			}
			return 1f;
		}
		
		
		public bool isVisible() {
			return GetCurrentAlpha() > 0.0F;
		}
		
		public bool IsOpened() {
			// Testing for exactly 1 works because a finished fade-in sets a2 itself.
			return (!isFading && GetCurrentAlpha() == 1f);
		}

		
		private IEnumerator Fade() {
			if (isFading) {
				do {
					// Mathf.Lerp clamps the ratio, so a late frame never overshoots. For example,
					// fading in from 0.4 over 0.5 s gives 0.7 after 0.25 s.
					float alpha = Mathf.Lerp(a1, a2, (Time.time - startTime) / fadeDuration);
					SetAlpha(alpha);
					yield return null;
				} while (Time.time - startTime < fadeDuration);
				isFading = false;
				SetAlpha(a2);  
			}
		}
    
		 
		private void InitFade(bool IN) {
			if (IN) {
				a2 = 1f;
				fadeDuration = inDuration;
			} else {
				a2 = 0f;
				fadeDuration = outDuration;
			}
			a1 = GetCurrentAlpha();
			startTime = Time.time;
			isFading = true;
		}

		
		public void StartAppear() {
			StopCoroutine("Fade");
			InitFade(true);
			StartCoroutine("Fade");
		}
      

		public void StartDisappear() {
			StopCoroutine("Fade");
			InitFade(false);
			StartCoroutine("Fade");
		}
		
		public void SetAlpha(float val) {
			foreach (Renderer r in renderers) {
				Color color = r.material.color;
				color.a = val;
				r.material.color = color;
			}
		}
      
		/// <summary>
		/// Fades out while any alpha is left, otherwise fades in.
		/// </summary>
		public void Toggle() {
			StopCoroutine("Fade");
			InitFade(!isVisible());
			StartCoroutine("Fade");
		}
	}
}
