using UnityEngine;
namespace Velrania.Lib.Animation {
	[AddComponentMenu("VELRANIA/Animations/Déplacer un objet")]
	public class TranslateObjects : MonoBehaviour
	{
		public float minSpeed = 0.1f;
		
		public float maxSpeed = 1.0f;
		
		//true = x, false = y
		public bool limitToX = true;
		
		//permet d'avoir un mouvement limité sur l'axe Y
		public bool limitToY;
		
		public bool backToZero = true;	
		
		//mouvement linéaire à la vitesse max
		public bool mouvementLineaire;
		
		private float movementSpeed = 1f;
	
		private bool seen;
		
		private Vector3 movement;
		
		private Vector3 startPosition; 
		
		private void Start() {
			if (mouvementLineaire) {
				movementSpeed = maxSpeed;
			} else {
				movementSpeed = Random.Range(minSpeed, maxSpeed);
			}
			
			//left to right
			if (limitToX) {			
				// movement is per second; each frame steps it by that frame's deltaTime.
				movement = Vector3.right * movementSpeed;
				if (backToZero) {
					
					// Returns just off the left edge at x equal to minus the object's width,
					// assuming the view starts near x = 0.
					startPosition = new Vector3(-(transform.renderer.bounds.size.x), transform.position.y, transform.position.z);
				}
				else {
					// Mirrors the start x across 0: an object starting at 3 comes back at -3.
					startPosition = new Vector3(-transform.position.x, transform.position.y, transform.position.z);
				}
			}
			//up to bottom
			if (limitToY) {
				movement = Vector3.down * movementSpeed;
				
				if (backToZero) {					
					startPosition = new Vector3(transform.position.x, -(transform.renderer.bounds.size.y), transform.position.z);
				}
				else {
					startPosition = new Vector3(transform.position.x, -transform.position.y, transform.position.z);
				}
			}
		}
		
		private void Update() {
			
			//si le background est visible, avancer l'animation
			if (renderer.isVisible) {
				transform.position += movement * Time.deltaTime;
				seen = true;
			}
			//si la camera ne le vois plus alors remettre au debut uniquement si il a deja été affiché
			if (seen && !renderer.isVisible) {
				seen = false;
				transform.position = startPosition;
				transform.position += movement * Time.deltaTime;
			}
		}
	}
}
