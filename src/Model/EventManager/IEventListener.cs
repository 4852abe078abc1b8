namespace Velrania.Lib.Model.EventManager
{
	/// <summary>
	/// An object that registers its handlers with the EventManager.
	/// </summary>
	public interface IEventListener
	{
		void RegisterListener();
		void UnregisterListener();
	}
}
