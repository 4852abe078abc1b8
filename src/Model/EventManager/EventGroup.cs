namespace Velrania.Lib.Model.EventManager
{
	/// <summary>
	/// Named event groups; values stay below 4096, see EventKey.
	/// </summary>
	public enum EventGroup
	{
		/// <summary>
		/// Sent to every group.
		/// </summary>
		ALL = 0,
		FORM = 1,
		HUB = 2,
		POPUP_BASE = 3,
		POPUP_GAMEOVER = 4,
		/// <summary>
		/// The Dialog's default group.
		/// </summary>
		DIALOG_1 = 100
	}
}
