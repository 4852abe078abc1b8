/*
 * At start, shows the renderer of gameObjectMale or gameObjectFemale according to the current
 * user's gender read from the Book, and hides the other one.
 */
using Velrania.Lib.Model.DataManager.DefaultModel;
using UnityEngine;
namespace Velrania.Lib.View.Character {
	[AddComponentMenu("VELRANIA/Personnages/Homme Ou Femme (avancé)")]
	public class MaleOrFemaleGameObject : MonoBehaviour {
		[SerializeField]		
		private bool male;
		
		public GameObject gameObjectMale;
		public GameObject gameObjectFemale;

		void Start() {			
			if (Application.isPlaying) {
				User user=Book.RecoverBook().CurrentUser;
				male=user.male;
			}
			
			UpdateSprite();
		}
		
		private void UpdateSprite() {
			if (male){
				gameObjectFemale.renderer.enabled=false;
				gameObjectMale.renderer.enabled=true;
			}
			else {
				gameObjectFemale.renderer.enabled=true;
				gameObjectMale.renderer.enabled=false;
			}
		}
	}
}
