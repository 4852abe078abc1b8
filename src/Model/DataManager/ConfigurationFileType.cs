namespace Velrania.Lib.Model.DataManager
{
	/// <summary>
	/// Picks the serializer of a Configuration; XML is the default.
	/// </summary>
	public enum ConfigurationFileType
	{
		XML,
		RAWXML,
		TRANSLATION
	}
}
