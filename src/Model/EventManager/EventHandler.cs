namespace Velrania.Lib.Model.EventManager
{
	/// <summary>
	/// A method called with each event it listens to.
	/// </summary>
	public delegate bool EventHandler(Event ev);
}
