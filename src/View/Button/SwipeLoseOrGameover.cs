/*
 * Opens a lose or game-over popup when a left swipe arrives from the required Swipe component;
 * other directions are ignored. SwipeNextOrPreviousBubble is also required on the same object, and
 * Swipe's message reaches every component there, so the same left swipe also dispatches the
 * next-bubble event.
 */
using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.View.Popup;
using Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.View.Button
{
    [RequireComponent(typeof(SwipeNextOrPreviousBubble))]
    [AddComponentMenu( "VELRANIA/Boutons/Bulles de dialogues/Swipe déclenche Lose ou Gameover" )]
    [RequireComponent(typeof(Swipe))]
    public class SwipeLoseOrGameover : DefaultDispatcher	
	{
        public PopupLose popupLose;
        public PopupGameOver popupGameOver;

		private SwipeLoseOrGameover()
		{
            this.data = null;
            this.groupEventTarget = EventGroup.DIALOG_1;
        }
		
        public void OnSwipe(SwipeDirection dir)
        {
            if(dir==SwipeDirection.LEFT)
            {
                // A current user with any lives left opens popupLose; zero or fewer opens
                // popupGameOver. An unassigned popup is skipped.
                if (Book.RecoverBook().CurrentUser.lives > 0)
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
                Debug.Log("[UI VELRANIA] Swipe lose or GameOver " + dir, this);
			}
		}
    }
}
