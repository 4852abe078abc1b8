namespace Velrania.Lib.View.Button
{
    /// <summary>
    /// The conditions of ConditionalButtonChangePage; each value is its index in the conditions
    /// list.
    /// </summary>
    public enum ConditionType
    {
        /// <summary>
        /// "choix de la condition": no condition chosen.
        /// </summary>
        AUCUNE = 0,
        /// <summary>
        /// "j'ai tous les items".
        /// </summary>
        JAI_TOUS_LES_ITEMS = 1
    }
}
