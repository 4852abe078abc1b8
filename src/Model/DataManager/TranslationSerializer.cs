/*
 * Reads a translation XML, from Unity resources or from a path in the Configuration, into this
 * XmlDocument. It then parses that document into a new LanguageManager and returns the manager,
 * not the XML. Save throws an IOException on every call, whatever its input.
 */
using UnityEngine;

using System.Xml;
using Velrania.Lib.Utils;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.LanguageManager;

namespace Velrania.Lib.Model.DataManager
{
	public class TranslationSerializer : XmlDocument, ISerializer
	{
		public TranslationSerializer()
		{
			// A null resolver means external DTDs and entities are not fetched.
			this.XmlResolver = null;
		}
		
		// @Override
		public void Save( object root, Configuration conf)
		{
			throw new System.IO.IOException("Method save is not implemented for translation");
		}
		
		// @Override
		public object Load( Configuration conf)
		{
			if(conf.isResource)
			{
				TextAsset textAssetData = (TextAsset) Resources.Load (conf.GetLoadPath(), typeof(TextAsset));
				if (textAssetData == null) 
				{
					throw new UnityException("Unable to load "+conf.GetLoadPath()+" from resources folder");
				}
				Load(RawXmlSerializer.Asset2XmlReader(textAssetData));
			}
			else
			{
				Load(conf.GetLoadPath());
			}
			LanguageManager.LanguageManager lm = new LanguageManager.LanguageManager();
			lm.ParseXmlDocument(this);
			return lm;
		}
	}
}
