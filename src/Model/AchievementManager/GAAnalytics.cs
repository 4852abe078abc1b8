using UnityEngine;


namespace Velrania.Lib.Model.AchievementManager
{
    /// <summary>
    /// A IAnalytics implementation that sends custom design events through the GA API.
    /// 
    /// AchievementManager only knows the IAnalytics interface, so this component is the one
    /// calling GA.API.Design.NewEvent.
    /// </summary>
    public class GAAnalytics : MonoBehaviour, IAnalytics
    {
        /// <summary>
        /// Define the separator for message that be printed in GA statistic.
        /// </summary>
        private const string GASeparator = ":";

        /// <summary> 
        /// Send the event to the analytic plateform.
        /// </summary>
        /// <param name="category">The category</param>
        /// <param name="subcategory">The subcategory</param>
        /// <param name="pathGameObject">The path the game object</param>
        /// <param name="value">The optionnal value of this event (for example, the score)</param>
        /// <param name="position">The position of this event</param>
        public void SendEvent(string category, string subcategory, string pathGameObject, float value = 0, Vector3 position = default(Vector3))
        {
            // As AchievementManager is in the lib project, it can't call GAAnalytics (into extensions project)
            // so, we instancate 'like' with an abstract class, referencing the good object with their function.
            GA.API.Design.NewEvent(category + GASeparator + subcategory + GASeparator + pathGameObject, value, position);
        }
    }
}
