/*
 * Swaps this object's sprite for the current user's gender, picking the variant by a ".1" (male)
 * or ".0" (female) marker in the sprite name.
 */
using Velrania.Lib.Model.DataManager.DefaultModel;
using UnityEngine;

namespace Velrania.Lib.View.Character {
	[AddComponentMenu("VELRANIA/Personnages/Homme Ou Femme (auto)")]
	[RequireComponent( typeof(SpriteRenderer))]
	[ExecuteInEditMode]
	public class MaleOrFemale : MonoBehaviour {
		[SerializeField]		
		private bool male;
		
		private SpriteRenderer spriteRenderer;
		
		void Start() {
			spriteRenderer = GetComponent<SpriteRenderer>();
			
			// Start runs in edit mode too. There the serialized male flag is kept, so the
			// inspector value previews the variant.
			if (Application.isPlaying) {
				User user=Book.RecoverBook().CurrentUser;
				male=user.male;
			}
			
			UpdateSprite();
		}
		
		private void UpdateSprite() {

			string numGender = "."+BoolToString(male);
			if (!spriteRenderer.sprite.name.Contains(numGender)) {
				
				string reverseGender = "."+BoolToString(!male);
				Debug.Log("Change Character to : "+spriteRenderer.sprite.name.Replace(reverseGender, numGender), this);
				// The new name is used as a Resources path; for example, "hero.0" becomes "hero.1"
				// for a male user.
				spriteRenderer.sprite = Resources.Load (spriteRenderer.sprite.name.Replace(reverseGender, numGender),typeof (Sprite)) as Sprite;
			}			
		}

		private string BoolToString(bool val) {
			if (val)return "1";
			return "0";
		}
	}
}
