using UnityEngine;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.View.Text {
	/// <summary>
	/// Shows on the TextMesh of its game object the text of a key in the current language, read
	/// from Resources/Translation.data.xml.
	/// </summary>
	[AddComponentMenu("VELRANIA/Textes et dialogues/Texte traduit")]
	public class TextTranslate : MonoBehaviour {
		/// <summary>
		/// The DataManager configuration that holds the translations.
		/// </summary>
		private const string CONFIGURATION_NAME = "Translation";

		/// <summary>
		/// Sets the TextMesh to the text of key; a key without translation is shown as it is.
		/// </summary>
		public void UpdateText(string key) {
			GetComponent<TextMesh>().text = GetLanguageManager().GetText(key, Book.GetCurrentLanguage());
		}

		private static Velrania.Lib.Model.LanguageManager.LanguageManager GetLanguageManager() {
			if (!DataManager.Instance.ConfigurationExists(CONFIGURATION_NAME)) {
				DataManager.Instance.CreateConfiguration(CONFIGURATION_NAME, new Configuration {
					URL = "Translation.data.xml",
					isResource = true,
					fileType = ConfigurationFileType.TRANSLATION,
					rootType = typeof(Velrania.Lib.Model.LanguageManager.LanguageManager)
				});
			}
			return DataManager.Instance.GetOrLoadData(CONFIGURATION_NAME) as Velrania.Lib.Model.LanguageManager.LanguageManager;
		}
	}
}
