/*
 * Click target that opens the lose popup while the current user still has lives, and the game-over
 * popup otherwise.
 */
using UnityEngine;
using Velrania.Lib.Model.DataManager;
using DefaultModel = Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.View.Popup
{
    [AddComponentMenu("VELRANIA/Popup/Bouton Ouverture d'une popup lose ou game over en fonction du nombre de vie")]
    public class OpenPopupLoseOrGameOver : MonoBehaviour
    {
        public PopupLose popupLose;
        public PopupGameOver popupGameOver;

        private void OnMouseUpAsButton()
        {
            // Lives are read from the saved book at click time: 1 opens popupLose, 0 opens
            // popupGameOver. An unassigned popup makes the click do nothing.
            if (DefaultModel.Book.RecoverBook().CurrentUser.lives > 0)
            {
                if (popupLose != null)
                {
                    popupLose.Open();
                }
            }
            else
            {
                if (popupGameOver != null)
                {
                    popupGameOver.Open();
                }
            }
        }
    }
}
