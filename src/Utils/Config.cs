namespace Velrania.Lib.Utils
{
	/// <summary>
	/// Constants shared across the library.
	/// </summary>
	public static class Config
	{
		/// <summary>
		/// Name of the first scene (the menu).
		/// </summary>
		public const string FIRST_SCENE = "Menu";

		/// <summary>
		/// PlayerPrefs key of the reading language.
		/// </summary>
		public const string PLAYER_PREF_LANG = "lang";

		/// <summary>
		/// Resources name of the parental control popup prefab.
		/// </summary>
		public const string PREFAB_CONTROLE_PARENTAL = "ParentalControl";

		/// <summary>
		/// Bundle name of the collection scene.
		/// </summary>
		public const string NAME_SCENE_COLLECTION_BUNDLE = "Collection";
	}
}
