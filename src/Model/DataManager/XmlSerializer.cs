/*
 * Adapts .NET's XmlSerializer to the ISerializer interface. The type passed to the constructor
 * fixes what is written and read. Save writes the object as UTF-8 XML to the save path. Load reads
 * it back from a Unity resource or a file and returns it for the caller to cast.
 */
using System.Xml;
using System.IO;
using System;
using UnityEngine;

namespace Velrania.Lib.Model.DataManager
{
	public class XmlSerializer : System.Xml.Serialization.XmlSerializer, ISerializer
	{
		private XmlWriterSettings settings;

		public XmlSerializer (Type type) : base(type)
		{
			settings = new XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;
		}

		// @Override
		public void Save (object root, Configuration conf)
		{
			// FileMode.Create makes a new file or truncates an existing one, so an older, longer
			// file leaves no trailing bytes.
			using (FileStream fileStream = new FileStream(conf.GetSavePath(), System.IO.FileMode.Create))
			{
				fileStream.SetLength(0);
				XmlWriter writer = XmlWriter.Create(fileStream, settings);
				this.Serialize(writer, root);
			}
		}

		// @Override
		public object Load (Configuration conf)
		{
			Stream dataFile;
			if (conf.isResource) 
			{
				// Using "as" turns a missing asset, or one that is not a TextAsset, into null,
				// which the exception below reports.
				TextAsset textAssetData = Resources.Load(conf.GetLoadPath()) as TextAsset;
				if (textAssetData == null) 
				{
					throw new UnityException("Unable to load "+conf.GetLoadPath()+" from resources folder");
				}
				dataFile = new MemoryStream(textAssetData.bytes);
			} else {
				dataFile = new FileStream(conf.GetLoadPath(), System.IO.FileMode.Open);
			 }
			// The stream is disposed even when Deserialize throws.
			using (dataFile)
			{
				return this.Deserialize(dataFile);
			}
		}
	}
}
