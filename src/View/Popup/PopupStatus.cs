namespace Velrania.Lib.View.Popup
{
    /// <summary>
    /// The state of a popup, see PopupBase.
    /// </summary>
    public enum PopupStatus
    {
        CLOSED,
        OPENING,
        OPENED,
        CLOSING
    }
}
