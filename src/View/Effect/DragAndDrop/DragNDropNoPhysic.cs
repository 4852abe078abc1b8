using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using UnityEngine;
namespace Velrania.Lib.View.Effect.DragAndDrop {
	using Camera = UnityEngine.Camera;
	[AddComponentMenu("VELRANIA/Intéractions/Déplacer un objet (drag and drop) sans physique")]
	public class DragNDropNoPhysic : Velrania.Lib.View.Button.TouchAsMouse {
		
		/// <summary>
		/// Cached in Awake so that only objects that have a Rigidbody2D have their kinematic state
		/// switched.
		/// </summary>
		protected bool isRigidBody2DComponentExist;
		/// <summary>
		/// The body's kinematic state before the drag, given back on release.
		/// </summary>
		protected bool wasKinematic;
		protected Camera currentCamera;
		protected Vector3 offset;
		
		protected void Awake() {
			if(GetComponent<Rigidbody2D>() != null){
			isRigidBody2DComponentExist = true;
			}
		}
		
		
		
		#region Input

		
		protected void ActivateIsKinematicOnRigibody2D(bool activate) {
			GetComponent<Rigidbody2D>().isKinematic = activate;
		}

		/// <summary>
		/// Déclenché à chaque frame au moment de l'appui sur le bouton
		/// </summary>
		/// <param name="inputPos"> Position en coordonnées sur l'input </param>
		protected override void OnDown(Vector3 inputPos) {
			base.OnDown(inputPos);

			currentCamera = Utilities.GetCamera();
			if (this.currentCamera != null) {
				// The offset keeps the grab point under the finger, so the object does not jump to
				// centre on the pointer.
				offset = transform.position - currentCamera.ScreenToWorldPoint(inputPos);
				if (isRigidBody2DComponentExist) {
					// The body is made kinematic while dragging so physics does not fight the
					// direct position changes; it is restored on release.
					wasKinematic = GetComponent<Rigidbody2D>().isKinematic;
					ActivateIsKinematicOnRigibody2D(true);
				}
			}
		}
		
		/// <summary>
		/// Déclenché à chaque frame au moment du déplacement de l'objet
		/// </summary>
		/// <param name="inputPos"> Position en coordonnées sur l'input </param>	
		protected override void OnDrag(Vector3 inputPos) {
			base.OnDrag(inputPos);
			if (this.currentCamera != null) {
				// The camera must be the one found on press; without one, the drag does nothing.
				transform.position = currentCamera.ScreenToWorldPoint(inputPos) + offset;
			}
		}

		/// <summary>
		/// Déclenché à chaque frame au moment du relachement de l'input
		/// </summary>
		/// <param name="inputPos"> Position en coordonnées sur l'input </param>
		protected override void OnUp(Vector3 inputPos) {
			base.OnUp(inputPos);
			if (isRigidBody2DComponentExist) {
				ActivateIsKinematicOnRigibody2D(wasKinematic);
			}
		}

		#endregion	
	}
}
