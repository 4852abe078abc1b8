using System.Collections.Generic;
using UnityEngine;
using Velrania.Lib.Utils;

namespace Velrania.Lib.Model.AchievementManager
{
    /// <summary>
    /// AchievementManager handle all analytics events (send them to an IAnalytics) and trigger achievements.
    /// trigger achievements.
    /// </summary>
    [RequireComponent(typeof(IAnalytics))]
    public class AchievementManager : SingletonSaved<AchievementManager>
    {
        /// <summary>
        /// Set in the Inspector to the total count; GetRemainsAchievement depends on it.
        /// </summary>
        [SerializeField]
        private int numberAchievement = 0;

        /// <summary>
        /// To mark this project : separator for achievements.
        /// </summary>
        public static readonly string SEPARATOR = "->";

        /// <summary>
        /// The achievement dictionary that map achievement key -> achievement trigger occurrence.
        /// </summary>
        private Dictionary<string, int> achievements = new Dictionary<string, int>();

        /// <summary>
        /// An instance of IAnalytics to send analytics events.
        /// </summary>
        private IAnalytics analytic;

        #region Inspector setter

        /// <summary>
        /// The flag to reset all achievement on the first scene (actually, the menu for this project).
        /// </summary>
        [SerializeField]
        private bool resetOnFirstScene = true;

        #endregion

        /// <summary> Unity lifecycle method </summary>
        public void Start()
        {
            // We need to instance the IAnalytics provider ATO
            analytic = GetComponent(typeof(IAnalytics)) as IAnalytics;
        }

        #region Achievement and Events management

        /// <summary>
        /// Trigger the achievement with the given key. Will log it into the statistics with the given category.
        /// </summary>
        /// <param name="achievementKey">The reference to this achievement</param>
        /// <param name="category">The log category for this achievement</param>
        /// <param name="obj">GameObject from where the achievement has been triggered (used to get his position). </param>
        /// <param name="value">The estimated value linked to this achievement (for exemple the score)</param>
        public void RegisterAchievement(string achievementKey, AchievementCategory category,
                                        GameObject obj, float value = 0)
        {
            // obj must not be null; only its world position is forwarded.
            RegisterAchievement(achievementKey, category, obj.transform.position, value);
        }


        /// <summary>
        /// Trigger the achievement with the given key. Will log it into the statistics with the given category.
        /// </summary>
        /// <param name="achievementKey">The reference to this achievement</param>
        /// <param name="category">The log category for this achievement</param>
        /// <param name="position">The positionnhere this achievement has been triggered</param>
        /// <param name="value">The estimated value linked to this achievement (for exemple the score)</param>
        public void RegisterAchievement(string achievementKey, AchievementCategory category,
                                        Vector3 position, float value = 0)
        {
            int count = 0;
            // Only the first occurrence of a key sends an analytics event; later ones only raise
            // the stored count, so repeats are never reported.
            if (achievements.TryGetValue(achievementKey, out count))
            {
                count++;
            }
            else
            {
                // We define this achievement first occurrence
                count = 1;
                // No need to save it (, it has been triggered yet), but we register a new event
                analytic.SendEvent(category.ToString(), AchievementSubcategory.ACHIEVEMENT.ToString(),
                                   achievementKey, value, position);
            }
            // Achievement was stored with its new occurrence
            achievements[achievementKey] = count;
        }

        /// <summary>
        /// Register a new event to the IAnalytics provider.
        /// </summary>
        /// <param name="category">The category</param>
        /// <param name="subcategory">The subcategory</param>
        /// <param name="obj">The object linked with the event (used to identify which object)</param>
        /// <param name="value">The associated value (for exemple the score)</param>
        public void RegisterEvent(AchievementCategory category, AchievementSubcategory subcategory, GameObject obj, float value = 0)
        {
            // obj is used twice, for its position and for its hierarchy path, joined with
            // SEPARATOR.
            RegisterEvent(category, subcategory, obj, obj.transform.position, value);
        }

        /// <summary>
        /// Register a new event to the IAnalytics provider.
        /// </summary>
        /// <param name="category">The category</param>
        /// <param name="subcategory">The subcategory</param>
        /// <param name="obj">The object linked with the event (used to identify which object)</param>
        /// <param name="position">The position of this event (used for stats, for exemple to mark where the user exit the application)</param>
        /// <param name="value">The associated value (for exemple the score)</param>
        public void RegisterEvent(AchievementCategory category, AchievementSubcategory subcategory, GameObject obj, Vector3 position, float value = 0)
        {
            // The object is identified by its hierarchy path with "->" between names.
            RegisterEvent(category, subcategory, Utilities.GetGameObjectPath(obj, SEPARATOR), position, value);
        }

        /// <summary>
        /// Register a new event to the IAnalytics provider.
        /// </summary>
        /// <param name="category">The category</param>
        /// <param name="subcategory">The subcategory</param>
        /// <param name="namePath">The pathne of the action linked with the event (used to identify which object)</param>
        /// <param name="position">The position of this event (used for stats, for exemple to mark where the user exit the application)</param>
        /// <param name="value">The associated value (for exemple the score)</param>
        public void RegisterEvent(AchievementCategory category, AchievementSubcategory subcategory, string namePath, Vector3 position, float value = 0)
        {
            RegisterEvent(category.ToString(), subcategory.ToString(), namePath, position, value);
        }

        /// <summary>
        /// Register a new event to the IAnalytics provider.
        /// </summary>
        /// <param name="category">The category</param>
        /// <param name="subcategory">The subcategory</param>
        /// <param name="namePath">The pathne of the action linked with the event (used to identify which object)</param>
        /// <param name="position">The position of this event (used for stats, for exemple to mark where the user exit the application)</param>
        /// <param name="value">The associated value (for exemple the score)</param>
        public void RegisterEvent(string category, string subcategory, string namePath, Vector3 position, float value = 0)
        {
            // analytic is set in Start, so events sent before Start fail on null.
            analytic.SendEvent(category, subcategory, namePath, value, position);
        }

        #endregion

        #region Achievement getters

        /// <summary>
        /// Returns the number of remains achievement.
        /// </summary>
        public int GetRemainsAchievement()
        {
            // Counts distinct keys, not occurrences; clamped at 0 in case more keys were triggered
            // than numberAchievement declares, e.g. 10 - 12 gives 0.
            int remain = numberAchievement - achievements.Keys.Count;
            if (remain < 0)
            {
                remain = 0;
            }
            return remain;
        }

        /// <summary>
        /// Returns the number of completed achievement.
        /// </summary>
        public int GetCompletedAchievement()
        {
            return achievements.Keys.Count;
        }

        /// <summary>
        /// Returns the total number of achievement.
        /// </summary>
        public int GetTotalAchievement()
        {
            return numberAchievement;
        }

        #endregion

        #region Event callbacks

        /// <summary>
        /// Reset all previousily stored achievements.
        /// </summary>
        public void Reset()
        {
            Debug.Log("[AchievementManager] Clear achievement list");
            // Only counts are cleared; events already sent are not undone, so replaying reports
            // first occurrences again.
            achievements.Clear();
        }

        /// <summary>
        /// Callback access when a new level is load. Used to respond to level load for implement "New Game" fonctionnality.
        /// </summary>
        /// <param name="level">The index level.</param>
        public void OnLevelWasLoaded(int level)
        {
            // If we are on the first level, no achievement can be triggered
            if (resetOnFirstScene && Application.loadedLevelName == Config.FIRST_SCENE)
            {
                // Comparing by scene name, not index, so the reset follows Config.FIRST_SCENE
                // wherever it sits in the build order.
                Reset();
            }
        }

        #endregion

        /// <summary>
        /// Method that log the achievements
        /// </summary>
        [ContextMenu("Log Achievements")]
        public void LogAchievements()
        {
            string log = string.Empty;
            foreach (KeyValuePair<string, int> achievement in achievements)
            {
                 // One line per key as "key(count)".
                 log += achievement.Key + "(" + achievement.Value + ") \n";
            }
            Debug.Log(log);
        }

    }
}
