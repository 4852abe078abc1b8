/*
 * On click, loads the stored book, sets its current user to the result of searching for userName,
 * and saves the book so the choice persists for later reads. The empty constructor and Start do
 * nothing.
 */
using UnityEngine;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.View.Button
{
    [AddComponentMenu( "VELRANIA/Formulaire/Bouton Changer l'utilisateur courant" )]

    [ExecuteInEditMode()]
	public class SetCurrentUser : MonoBehaviour {
		
		public string userName;

        public SetCurrentUser()
        {
            
        }

		// Use this for initialization
		void Start ()
        {
        }
		
        protected void OnMouseUpAsButton()
        {
            Book bk = Book.RecoverBook();
            Debug.Log("[SetCurrentUser] Change user to : " + userName);
            bk.CurrentUser = bk.SearchUser(userName);
            Book.SaveBook(bk);
		}
	}
}
