/*
 * Keeps a row of children named life1 to lifeN in step with the current user's saved lives,
 * showing one per remaining life. Awake reads the lives and draws them, Start subscribes to
 * HUB_LOSE_LIFE and HUB_GAME_OVER in the HUB group, and OnDestroy unsubscribes. Each handler
 * changes the count, writes it into the recovered book, saves the book and redraws. The saved
 * state and the display therefore change together.
 */
using UnityEngine;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Model.DataManager;
using DefaultModel = Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.Utils;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Hub
{
    [AddComponentMenu("VELRANIA/Hub/Barre de vie")]
    public class LifeBar : MonoBehaviour, IEventListener
    {
        /// <summary>
        /// Starts at the maximum but is replaced in Awake by the saved count.
        /// </summary>
        private int life = DefaultModel.User.MAX_LIVES;
        private string prefix = "life";

        private void Awake()
        {
            life = DefaultModel.Book.RecoverBook().CurrentUser.lives;
            DisplayLife();
        }

        private void Start()
        {
            RegisterListener();
        }

        public void RegisterListener()
        {
            Singleton<EventManager>.Instance.AddEventListener(EventType.HUB_LOSE_LIFE, this.LoseLife, EventGroup.HUB);
            Singleton<EventManager>.Instance.AddEventListener(EventType.HUB_GAME_OVER, this.GameOver, EventGroup.HUB);
        }

        public void UnregisterListener()
        {
            if (Singleton<EventManager>.IsAlive())
            {
                Singleton<EventManager>.Instance.RemoveEventListener(EventType.HUB_LOSE_LIFE, this.LoseLife, EventGroup.HUB);
                Singleton<EventManager>.Instance.RemoveEventListener(EventType.HUB_GAME_OVER, this.GameOver, EventGroup.HUB);
            }
        }

        private bool LoseLife(Event ev)
        {
            // Decrements and clamps at zero: with 0 lives, 0 becomes -1 and is set back to 0, so
            // extra losses leave the count at 0.
            life -= 1;
            if (life < 0)
            {
                life = 0;
            }
            // The book is recovered afresh for each change rather than held, then saved with the
            // new count.
            DefaultModel.Book book = DefaultModel.Book.RecoverBook();
            DefaultModel.User user = book.CurrentUser;
            user.lives = life;
            DefaultModel.Book.SaveBook(book);
            this.DisplayLife();
            return true;
        }

        private bool GameOver(Event ev)
        {
            DefaultModel.Book book = DefaultModel.Book.RecoverBook();
            DefaultModel.User user = book.CurrentUser;
            user.Reset();
            // The count is read back after Reset so the bar shows whatever Reset gives the user.
            life = user.lives;
            DefaultModel.Book.SaveBook(book);
            DisplayLife();
            return true;
        }

        private void DisplayLife()
        {
            // Counts from 1 to MAX_LIVES. With MAX_LIVES 3 and life 2, life1 and life2 are shown
            // and life3 is hidden. Children that are not found are skipped.
            for (int i = 1; i <= DefaultModel.User.MAX_LIVES; i++)
            {
                Transform lifeDisplay = transform.Find(prefix + i.ToString());
                if (lifeDisplay != null)
                {
                    if (i <= life)
                    {
                        lifeDisplay.renderer.enabled = true;
                    }
                    else
                    {
                        lifeDisplay.renderer.enabled = false;
                    }
                }
            }
        }

        public void OnDestroy()
        {
            UnregisterListener();
        }
    }
}
