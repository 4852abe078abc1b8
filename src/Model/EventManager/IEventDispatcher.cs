namespace Velrania.Lib.Model.EventManager
{
	/// <summary>
	/// Marks a source of events.
	/// </summary>
	public interface IEventDispatcher
	{
	}
}
