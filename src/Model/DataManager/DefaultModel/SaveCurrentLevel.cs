using System.Xml.Serialization;

using Velrania.Lib.Utils;
using UnityEngine;

namespace Velrania.Lib.Model.DataManager.DefaultModel
{
    /// <summary>
    /// Utility object ,attach to an object of your game to save the loaded scene, associated with the current logged user
    /// </summary>
    public class SaveCurrentLevel : MonoBehaviour
    {
        #region MonoBehaviour lifecycle

        void OnLevelWasLoaded(int idx)
        {
            Book book = Book.RecoverBook();
            User currentUser = book.CurrentUser;
            // Stores the scene name, not its index, and writes the whole book to disk on every
            // scene load.
            currentUser.level = Application.loadedLevelName;
            Book.SaveBook(book);
        }

        #endregion

        void OnDrawGizmos()
        {
            // The icon must be in the project's Gizmos folder.
            Gizmos.DrawIcon(transform.position, "icon_save_user.png", true);
        }
    }
}
