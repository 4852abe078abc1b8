/*
 * Shows only the objects for the current user's gender and language. In play mode Start reads both
 * from the Book. UpdateSprite then enables renderers in the matching gender array whose name
 * contains "-" plus the language, and hides all the others.
 */
using Velrania.Lib.Model.DataManager.DefaultModel;
using UnityEngine;

namespace Velrania.Lib.View.Character {
	[AddComponentMenu("VELRANIA/Personnages/Objet Homme Ou Femme Multilangues")]
	public class GameObjectMaleOrFemaleMultilang : MonoBehaviour {
		
		[SerializeField]		
		private bool male;
		private SystemLanguage curLang;
		
		public GameObject[] gameObjectMale ;
		public GameObject[] gameObjectFemale ;
		
		void Start() {

			if (Application.isPlaying) {
				User user=Book.RecoverBook().CurrentUser;
				male=user.male;
				curLang=	Book.RecoverBook().CurrentLanguage;
				
			}
			
			UpdateSprite();
		}
		
		private void UpdateSprite() {
			//FEMME
			foreach ( GameObject go in gameObjectFemale){
				if (male){
					go.renderer.enabled=false;
				}
				else {
					// The enum's name is used, so SystemLanguage.French matches an object named
					// like "Title-French".
					if (go.name.Contains ("-"+curLang))			
						go.renderer.enabled=true;
					else
						go.renderer.enabled=false;
				}
			}
			
			//HOMME
			foreach ( GameObject go in gameObjectMale){
				if (!male){
					go.renderer.enabled=false;
				}
				else {
					if (go.name.Contains ("-"+curLang))			
						go.renderer.enabled=true;
					else
						go.renderer.enabled=false;
				}
			}
			
		}
	}
}
