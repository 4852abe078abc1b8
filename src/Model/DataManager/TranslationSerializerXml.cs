/*
 * Parses translation XML held in a TextAsset into this XmlDocument and returns a LanguageManager
 * built from it, with no Configuration involved.
 */
using UnityEngine;

using System.Xml;
using Velrania.Lib.Utils;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.LanguageManager;

namespace Velrania.Lib.Model.DataManager
{
	public class TranslationSerializerXml : XmlDocument 
	{
		public TranslationSerializerXml()
		{
		}
		
		public object Load(TextAsset r)
		{

				Load(RawXmlSerializer.Asset2XmlReader(r));
	
			LanguageManager.LanguageManager lm = new LanguageManager.LanguageManager();
			lm.ParseXmlDocument(this);
			return lm;
		}
	}
}
