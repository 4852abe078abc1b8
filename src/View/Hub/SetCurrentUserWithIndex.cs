/*
 * Button that makes the user at a set index the current user, saves the book and loads that user's
 * level.
 */
using UnityEngine;

using Velrania.Lib.Model.DataManager;
using DefaultModel = Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.View.Hub
{
    [AddComponentMenu("VELRANIA/Formulaire/Bouton Charger une lecture")]
	public class SetCurrentUserWithIndex : MonoBehaviour
	{
        public int indexUtilisateur;
		private DefaultModel.User user;
		private DefaultModel.Book book;

		// Use this for initialization
		void Start ()
		{
			book = DefaultModel.Book.RecoverBook ();
            // Looked up once at Start. With no user at the index this stays null and clicks do
            // nothing.
            user = book.SearchUserByIndex(indexUtilisateur);
		}

		void OnMouseUpAsButton()
		{
			if(user != null)
			{
				// The same book instance from Start is changed and saved before the level is
				// loaded.
				book.CurrentUser = user;
				DefaultModel.Book.SaveBook(book);
                Application.LoadLevel(user.level);
			}
		}
	}
}
