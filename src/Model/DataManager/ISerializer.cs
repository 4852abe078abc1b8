namespace Velrania.Lib.Model.DataManager
{
	/// <summary>
	/// Writes and reads the data of a Configuration.
	/// </summary>
	public interface ISerializer
	{
		void Save(object root, Configuration conf);
		object Load(Configuration conf);
	}
}
