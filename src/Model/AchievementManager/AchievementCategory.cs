namespace Velrania.Lib.Model.AchievementManager
{
    /// <summary>
    /// The log category of an achievement or event.
    /// </summary>
    public enum AchievementCategory
    {
        GAME,
        MENU,
        BOOK
    }
}
