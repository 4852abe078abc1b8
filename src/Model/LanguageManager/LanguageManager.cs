using System.Collections.Generic;
using System.Xml;

namespace Velrania.Lib.Model.LanguageManager
{
	/// <summary>
	/// Holds the texts of a translation file, by key and language.
	/// The file reads:
	/// &lt;translations&gt;&lt;text key="k"&gt;&lt;French&gt;..&lt;/French&gt;&lt;English&gt;..&lt;/English&gt;&lt;/text&gt;&lt;/translations&gt;
	/// where each language element is named after a SystemLanguage.
	/// </summary>
	public class LanguageManager
	{
		/// <summary>
		/// key -> (language -> text)
		/// </summary>
		private Dictionary<string, Dictionary<string, string>> texts = new Dictionary<string, Dictionary<string, string>>();

		/// <summary>
		/// Reads every text element under the root; a later text with the same key and language
		/// replaces the earlier one.
		/// </summary>
		public void ParseXmlDocument(XmlDocument doc)
		{
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement text = node as XmlElement;
				if (text == null || text.Name != "text") continue;
				string key = text.GetAttribute("key");
				Dictionary<string, string> byLang;
				if (!texts.TryGetValue(key, out byLang))
				{
					byLang = new Dictionary<string, string>();
					texts.Add(key, byLang);
				}
				foreach (XmlNode child in text.ChildNodes)
				{
					if (child is XmlElement)
						byLang[child.Name] = child.InnerText;
				}
			}
		}

		/// <summary>
		/// The text of key in lang (a SystemLanguage name such as "French"), or the key itself
		/// when either is not found.
		/// </summary>
		public string GetText(string key, string lang)
		{
			Dictionary<string, string> byLang;
			string text;
			if (texts.TryGetValue(key, out byLang) && byLang.TryGetValue(lang, out text))
				return text;
			return key;
		}
	}
}
