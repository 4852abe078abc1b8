using Velrania.Lib.Model.DataManager;
using DefaultModel = Velrania.Lib.Model.DataManager.DefaultModel;
using UnityEngine;

namespace Velrania.Lib.View.Hub {
	/// <summary>
	///  etat d'inventaire
	/// </summary> 
	[AddComponentMenu("VELRANIA/Hub/Chargement des données")]
	public class InventoryState : MonoBehaviour {


		/// <summary>
		///countLabel
		/// </summary>
		[SerializeField]
		private InventoryCountLabel countLabel = null;
		/// <summary>
		///nom de l'utilisateur
		/// </summary>
		public TextMesh textField;
		/// <summary>
		/// lives
		/// </summary>
		public GameObject lives;
		/// <summary>
		///level gameManager get user number
		/// </summary>
		public int indexUtilisateur;
		/// <summary>
		/// live1
		/// </summary>	
		private Transform live1;
		/// <summary>
		/// live2
		/// </summary>	
		private Transform live2;
		/// <summary>
		/// live3
		/// </summary>	
		private Transform live3;
		/// <summary>
		///nb de vie
		/// </summary>
		private int nbLife;
		/// <summary>
		///User
		/// </summary>
		private DefaultModel.User user;
		/// <summary>
		/// Unity builtin method : cycle de vie
		/// </summary>
		private void Start () {
			DefaultModel.Book book = DefaultModel.Book.RecoverBook();
			// Slot 0 removes the placeholder "DefaultUser" once another user exists, so the slots
			// show only real users.
			if(indexUtilisateur == 0 && book.users.Count > 1 && book.UserExists("DefaultUser")){
				Debug.Log ("supprime le defaultUser");
				book.DeleteUser(book.SearchUser("DefaultUser"));
			}
		}
		/// <summary>
		/// Update is called every frame.
		/// </summary>
		private void Update () {
			// Everything is re-read every frame, so the display always follows the saved book.
			live1 = lives.transform.Find("life1");
			live2 = lives.transform.Find("life2");
			live3 = lives.transform.Find("life3");

			DefaultModel.Book book = DefaultModel.Book.RecoverBook();

			user = book.SearchUserByIndex(indexUtilisateur);
			if (user != null) {
				if (countLabel != null) {
					countLabel.SetValue(user.items.Count);
				}
				nbLife = user.lives;
				
				// Life icons show user.lives as a count; 2 lives show life1 and life2 only.
				live1.renderer.enabled = nbLife > 0 ? true : false;
				live2.renderer.enabled = nbLife > 1 ? true : false;
				live3.renderer.enabled = nbLife > 2 ? true : false;
				textField.text = user.name;
				
				
			} else {
				// An empty slot shows the name "_", a count of 0 and all three lives.
				Debug.Log("reinitialise l'item : " + indexUtilisateur);
				if (countLabel != null) {
					countLabel.SetValue(0);
				}
				textField.text = "_";
				live1.renderer.enabled = true;
				live2.renderer.enabled = true;
				live3.renderer.enabled = true;
			}
			
		}
		
		
		
	}
}
