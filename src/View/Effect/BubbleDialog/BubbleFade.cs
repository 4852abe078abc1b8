/*
 * Fades a dialog bubble in and out for IBubbleTransition callers. Awake collects child renderers,
 * the MeshRenderers of child TextMeshes, the Collider2Ds and a TextTranslate. StartAppear and
 * StartDisappear run Fade, which waits out any fade in progress and then sets the target, duration
 * and renderer list. Update applies the lerped alpha each frame, and colliders stay off from the
 * start of a fade-out until a fade-in finishes.
 */
using UnityEngine;
using Velrania.Lib.View.Text;
using System.Collections;

namespace Velrania.Lib.View.Effect.BubbleDialog {
	[AddComponentMenu("VELRANIA/Textes et dialogues/Fondu alpha sur les bulles")]
	public class BubbleFade : MonoBehaviour, IBubbleTransition {
		private bool isFading;
		private float a1;
		private float a2;
		private float startTime;
		private float fadeDuration;
		private Component [] colliders;
		private Component [] renderers;
		private Component [] textRenderers;
		private Component []fadeTargets;
		private TextTranslate translate;
		private string label;
		
		[SerializeField]
		private float bubbleDuration=0.5f;
		[SerializeField]
		private float textDuration=0.3f;

		void Awake() {

			System.Collections.ArrayList range = new System.Collections.ArrayList();
			
			renderers = GetComponentsInChildren<Renderer>();
			translate = GetComponentInChildren<TextTranslate>();
			colliders = GetComponentsInChildren<Collider2D>();
			
			
			foreach (TextMesh txt in GetComponentsInChildren<TextMesh>()) {
				MeshRenderer r = txt.gameObject.GetComponent<MeshRenderer>();
				if (r != null) {
					range.Add(r);
				}
			}
			textRenderers = range.ToArray(typeof(Component)) as Component[];
		}
		
		
		void  Update() {
			if (isFading) {
				// For example, fading text from 0 to 1 over 0.3 s gives 0.5 after 0.15 s.
				float alpha = Mathf.Lerp(a1, a2, (Time.time - startTime) / fadeDuration);
				//change alpha de la liste actuelle
				foreach (Renderer r in fadeTargets) {
					Color color = r.material.color;
					color.a = alpha;
					r.material.color = color;
				}
				
				// The alpha set just above already used a ratio past 1, which Lerp clamps to a2.
				// So the fade ends exactly on target before colliders return for a fade-in.
				if (Time.time - startTime > fadeDuration) {
					if (a2 == 1) ToggleColliders (true);
					
					isFading = false;
				}
				

				
			}
		}
		
		private void ToggleColliders(bool active) {
			if (colliders != null && colliders.Length > 0) {
				foreach (Collider2D col in colliders) {
					col.enabled  = active;
				}
			}
		}
		
		private float GetCurrentAlpha(Component [] cps) {
			if (cps.Length > 0) {
				
				return ((Renderer)cps[0]).material.color.a;
			}
			return 1f;
		}
		
		private void CheckText() {
			if (translate != null)translate.UpdateText(label);
		}
		
		
		private IEnumerator Fade(GameObject bubble, bool IN) {
			//if it already fade wait it finish
			
			if (isFading) {
				// Waits only for the time left in the running fade, then completes it the way
				// Update would.
				if (Time.time - startTime < fadeDuration) {
					yield return new WaitForSeconds((fadeDuration - (Time.time - startTime)));
				}
				if (a2 == 1) ToggleColliders (true);
				
				isFading = false;
			}
			
			if (IN) {  
				// The pending label is applied before fading in, so the bubble shows its new text
				// as it appears.
				CheckText ();
				a2 = 1f;
			} else {
				// A fade-in waited for above has turned the colliders back on.
				ToggleColliders (false);
				a2 = 0f;
			}			
			// When the other bubble is this same object, only the text fades, over textDuration,
			// as when swapping lines within one bubble. Otherwise the whole bubble fades over
			// bubbleDuration.
			if (bubble != null && bubble.GetInstanceID() == gameObject.GetInstanceID()) {
				fadeDuration = textDuration;
				fadeTargets = textRenderers;
			} else {
				fadeDuration = bubbleDuration;
				fadeTargets = renderers;
			}
			
			a1 = GetCurrentAlpha(fadeTargets);
			startTime = Time.time;
			isFading = true;
		}
		
		#region IBubbleTransition implementation
		
		
		public void StartAppear(GameObject previousBubble) {
			StartCoroutine (Fade(previousBubble, true));
			
		}
		
		public void StartDisappear(GameObject nextBubble) {
			ToggleColliders (false);
			StartCoroutine (Fade(nextBubble, false));
		}
		
		
		/// <summary>
		/// Sets all renderers at once; a running fade keeps writing its own alpha over this value
		/// in Update.
		/// </summary>
		public void SetAlpha(float alpha) {
			foreach (Renderer r in renderers) {
				Color color = r.material.color;
				color.a = alpha;
				r.material.color = color;
			}
		}
		
		
		public void Hide() {
			ToggleColliders (false);
			SetAlpha(0f);
		}
		
		public void Show() {
			ToggleColliders (true);
			SetAlpha(1f);
		}
		
		
		/// <summary>
		/// Stores the text for the next appear; nothing changes on screen until then.
		/// </summary>
		public void UpdateText(string txt) {
			label = txt;
		}
		
		public void UpdateText(string txt, bool forceNow) {
			label = txt;
			if (forceNow) CheckText ();
		}
		
		
		#endregion

		
	}
}
