/*
 * Loads XML into this object and returns it. The class is itself an XmlDocument, so Load fills
 * this instance and returns this. The XML comes from a Unity resource or from a file path,
 * whichever the Configuration selects. Save writes out whatever XmlDocument it is given.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using Velrania.Lib.Utils;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.Model.DataManager
{
	public class RawXmlSerializer : XmlDocument, ISerializer
	{
		public RawXmlSerializer()
		{
			// With a null resolver, external DTDs and entities are not fetched while parsing.
			this.XmlResolver = null;
		}

		// @Override
		public void Save( object root, Configuration conf)
		{
			// root must be an XmlDocument; anything else makes the cast yield null and the Save
			// call throw.
			XmlDocument doc = root as XmlDocument;
			doc.Save(conf.GetSavePath());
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
				Load(Asset2XmlReader(textAssetData));
			}
			else
			{
				Load(conf.GetLoadPath());
			}

			return this;
		}
		/// <summary>
		/// Wraps the asset's bytes in a MemoryStream so the parser reads the resource from memory;
		/// TranslationSerializer reuses it.
		/// </summary>
		public static XmlReader Asset2XmlReader(TextAsset xmlFile)
		{
			MemoryStream memStream = new MemoryStream(xmlFile.bytes);
			
			XmlReader reader = XmlReader.Create(memStream);
			return reader;
		}
	}
}
