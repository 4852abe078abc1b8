using UnityEngine;

namespace Velrania.Lib.Model.AchievementManager
{
    /// <summary>
    /// An analytics provider that AchievementManager sends its events to.
    /// </summary>
    public interface IAnalytics
    {
        /// <summary>
        /// Send the event to the analytic plateform.
        /// </summary>
        /// <param name="category">The category</param>
        /// <param name="subcategory">The subcategory</param>
        /// <param name="pathGameObject">The path the game object</param>
        /// <param name="value">The optionnal value of this event (for example, the score)</param>
        /// <param name="position">The position of this event</param>
        void SendEvent(string category, string subcategory, string pathGameObject, float value = 0, Vector3 position = default(Vector3));
    }
}
