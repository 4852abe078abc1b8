/*
 * On click, deletes the user at indexUtilisateur from the book loaded at start and saves the book.
 * It logs the deleted name and whichever user then occupies that index, or null.
 */
using UnityEngine;
using Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.View.Button
{
    public class DeleteUserByIndex : MonoBehaviour {

        public int indexUtilisateur;

        /// <summary>
        /// Loaded once in Start and reused, so every click acts on and saves this same object.
        /// </summary>
        private Book bk;
	    // Use this for initialization
	    void Start () 
   		{
			bk = Book.RecoverBook();
	    }
	
        void  OnMouseUpAsButton (){
            if ( bk.SearchUserByIndex(indexUtilisateur)!=null)
               {
                  
					Debug.Log("l'utilisateur existe : "+bk.SearchUserByIndex(indexUtilisateur).name);
					
               		bk.DeleteUser(bk.SearchUserByIndex(indexUtilisateur));
					Book.SaveBook(bk);	
					if ( bk.SearchUserByIndex(indexUtilisateur)!=null)
					{
						Debug.Log("et a été remplacé par : "+bk.SearchUserByIndex(indexUtilisateur).name);
					}
					else{Debug.Log("et a été remplacé par : null");}
			   }
			else{Debug.Log("utilisateur "+indexUtilisateur+" non trouvé");}
            
        }
    }
}
