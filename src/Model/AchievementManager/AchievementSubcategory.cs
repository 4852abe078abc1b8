namespace Velrania.Lib.Model.AchievementManager
{
    /// <summary>
    /// The log subcategory of an event; achievements use ACHIEVEMENT.
    /// </summary>
    public enum AchievementSubcategory
    {
        ACHIEVEMENT,
        CLICK,
        EXIT
    }
}
