/*
 * Shows the current user's collected items as children of this object and keeps an optional count
 * label in step. Awake hides every child, reveals those whose names match the saved user's items,
 * and registers for HUB_GET_ITEM and HUB_GAME_OVER on the HUB group. GameOverOnClick sends the
 * HUB_GAME_OVER event. Both handlers load the book, change the current user, save it back, and
 * refresh the children and the label.
 */
using Velrania.Lib.Model.DataManager;
using DefaultModel = Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using UnityEngine;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Hub {

	/// <summary>
	///  Inventaire de recuperation des items
	/// </summary>
    [AddComponentMenu("VELRANIA/Hub/Inventaire (gestion des items)")]
    public class Inventory : MonoBehaviour, IEventListener {

        /// <summary>
        /// Label display count of item
        /// </summary>
        [SerializeField]
        private InventoryCountLabel countLabel = null;

        /// <summary>
        /// Unity builtin method : cycle de vie
        /// </summary>
        private void Awake() {
            Debug.Log("Iventory Awake", this);
            // Hiding everything first means only children named in the saved item list end up
            // visible.
            MaskAllItems();

            Model.DataManager.DefaultModel.User user = DefaultModel.Book.RecoverBook().CurrentUser;
            foreach (Model.DataManager.DefaultModel.Item registeredItem in user.items) {
                
				// Items are matched to direct children by name: an item named "key" shows the
				// child "key". Items with no such child are skipped silently.
				Transform itemTransform = transform.Find(registeredItem.name);

                if (itemTransform != null) {
                    itemTransform.renderer.enabled = true;
                }
            }

            if (countLabel != null) {
                countLabel.SetValue(user.items.Count);
            }
            RegisterListener();
        }

        /// <summary>
        /// Masque les items de l'inventaire
        /// </summary>
        private void MaskAllItems() {
            // Iterates direct children only, and each child needs a renderer.
            foreach (Transform child in transform) {
				child.renderer.enabled = false;
            }
        }

        #region EventManager listener interface

        public void RegisterListener() {
			Singleton<EventManager>.Instance.AddEventListener(EventType.HUB_GET_ITEM, GetItem, EventGroup.HUB);
            Singleton<EventManager>.Instance.AddEventListener(EventType.HUB_GAME_OVER, GameOver, EventGroup.HUB);
        }

        public void UnregisterListener() {
			if (Singleton<EventManager>.IsAlive()) {
				Singleton<EventManager>.Instance.RemoveEventListener(EventType.HUB_GET_ITEM, GetItem, EventGroup.HUB);
				Singleton<EventManager>.Instance.RemoveEventListener(EventType.HUB_GAME_OVER, GameOver, EventGroup.HUB);
			}
        }

        #endregion

        #region TimerManager listener interface

        /// <summary>
        /// Récupération d'un item dans l'évenemen EventType.HUB_GET_ITEM
        /// </summary>
        private bool GetItem(Event ev) {
            // The payload is the item name as a string and must equal a child's name.
            string nameItem = ev.Data as string;
            Transform itemTransform = transform.Find(nameItem);
           
			if (itemTransform != null) {
                itemTransform.renderer.enabled = true;

                DefaultModel.Book book = DefaultModel.Book.RecoverBook();
                DefaultModel.User user = book.CurrentUser;
                // The user is updated only when the child exists, so unknown names are logged
                // rather than stored.
                user.InsertItem(new DefaultModel.Item(nameItem));

                // Saved straight away so the item survives a reload. The label then uses the count
                // from the same user object.
                DefaultModel.Book.SaveBook(book);

                if (countLabel != null) {
                    countLabel.SetValue(user.items.Count);
                }
            } else {
                Debug.LogWarning("Receive an HUB_GET_ITEM event but cannot found " + nameItem, this);
            }
            return true;
        }

        /// <summary>
        /// Reset de l'inventaire sur une event de EventType.HUB_GAME_OVER
        /// </summary>
        private bool GameOver(Event ev) {
            DefaultModel.Book book = DefaultModel.Book.RecoverBook();
            DefaultModel.User user = book.CurrentUser;
            // After the reset is saved, all children are hidden and the label shows the reset
            // user's item count.
            user.Reset();

			DefaultModel.Book.SaveBook(book);

            MaskAllItems();
            if (countLabel != null) {
                countLabel.SetValue(user.items.Count);
            }

            return true;
        }
        #endregion

        #region Unity life cycle

        /// <summary>
        /// Unregister de l'EventManager
        /// </summary>
        public void OnDestroy() {
            UnregisterListener();
        }
        #endregion
    }
}
