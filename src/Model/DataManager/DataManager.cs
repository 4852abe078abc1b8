using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.Model.DataManager
{
    [System.Serializable]
     public class VelraniaProject
    {
        // Cross Platform Project
        public string nameProject;
        /// <summary>
        /// Public fields with a parameterless constructor are needed by XmlSerializer to read
        /// VelraniaProject.data.xml.
        /// </summary>
        public int nbPage;
        public int widthBackground;
        public int heightBackground;
        public int pixelUnit;
        // If you want you VelraniaProject to have more custom value, just edit the VelraniaProject.data.xml file and
        // implement the needed datas and properties
        
        public VelraniaProject()
        {

        }
        
        public VelraniaProject(string name, int nb, int width, int height, int pixel) :this()
        {
            nameProject=name;
            nbPage=nb;
            widthBackground =  width ;
            heightBackground=height;
            pixelUnit =  pixel ;
        }

        public static VelraniaProject RecoverSettings()
        {
            // As a resource, the path has no extension and is resolved under Resources.
            Configuration conf = new Configuration
            {
                URL = "VelraniaProject.data.xml" ,
                rootType = typeof(VelraniaProject),
                isResource = true
            };
            
            // CreateConfiguration ignores a second call for a name already registered, so repeated
            // calls are cheap and keep the first settings.
            DataManager.Instance.CreateConfiguration("VelraniaProject", conf);
                        
            // The cast fails if the loaded data is not a VelraniaProject.
            return (VelraniaProject)DataManager.Instance.GetOrLoadData("VelraniaProject");
        }
    }
    
    /// <summary>
    /// Holds all initialized configurations
    /// Configurations hold the way the Serializer will read and write data
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Used only for save paths; resources are loaded by name without this prefix.
        /// </summary>
        public readonly string RESOURCES = "Assets" + Path.DirectorySeparatorChar + "Resources";

        /// <summary>
        /// The file type (XML by default) - see @DataManager
        /// </summary>
        public ConfigurationFileType fileType;

        private string url;
        private string ext;

        public bool remote;

        /// <summary>
        /// The root type of the serialization (this allow you not to give a type everytime you instantiate a Serializer)
        /// </summary>
        public Type rootType;

        /// <summary>
        /// If true, the path is considered as relative to the project's Resources folder
        /// </summary>
        public bool isResource;

        /// <summary>
        /// The URL this configuration loads from
        /// </summary>
        public string URL
        {
            get
            {
                return this.url;
            }
            set
            {
                url = value;
                // The extension is stripped from url and kept apart, e.g. "book.data.xml" becomes
                // url "book.data" and ext ".xml".
                ext = System.IO.Path.GetExtension(url);
                // Replace removes every occurrence of the extension text, not only the ending.
                url = url.Replace(this.ext, string.Empty);
            }
        }

        /// <summary>
        /// The extension of the file that will be generated
        /// Extension is extracted from URL
        /// </summary>
        public string Extension
        {
            get
            {
                return this.ext;
            }
        }

        /// <summary>
        /// Gets a valid path for saving a file
        /// </summary>
        /// <returns></returns>
        public string GetSavePath()
        {
            if (isResource)
                return RESOURCES + Path.DirectorySeparatorChar + URL + Extension;
            return URL + Extension;
        }

        /// <summary>
        /// Gets a valid path for loading a file
        /// </summary>
        /// <returns></returns>
        public string GetLoadPath()
        {
            // Resource loading expects a name without extension, so only URL is returned.
            if (isResource)
                return URL;
            return URL + Extension;
        }
    }

    public class DataConfExample
    {
        
        private static Configuration exampleConf = null;

        public static DataManager GetExampleDM()
        {
            if(exampleConf==null)
            {
                exampleConf = new Configuration
                {
                    URL = Application.persistentDataPath + Path.DirectorySeparatorChar + "example.data.xml" ,
                    rootType = typeof(Velrania.Lib.Model.DataManager.DefaultModel.Book)
                };

                DataManager.Instance.CreateConfiguration("example", exampleConf);
            }
            return DataManager.Instance;
        }

    }


    /// <summary>
    /// The Velrania data manager
    /// * holds configurations
    /// * holds serialized data
    /// </summary>
	public class DataManager : Singleton<DataManager>
    {

        private Dictionary<String, Configuration> configurations = new Dictionary<String, Configuration>();
        private Dictionary<String, object> serializers = new Dictionary<String, object>();
        private Dictionary<String, object> datas = new Dictionary<string, object>();

        /// <summary>
        /// Does exist the specified configuration.
        /// </summary>
        /// <param name="configurationName">The name of the configuration.</param>
        public bool ConfigurationExists(String configurationName)
        {
            return configurations.ContainsKey(configurationName);
        }

        /// <summary>
        /// Creates a serializable and readable file that will use the objects public fields.
        /// </summary>
        /// <param name="configurationName">A name for your configuration, that will be shared ACROSS the framework.</param>
        /// <param name="parameters">A wrapper asking where is the file you want to save and what is its type.</param>
        public void CreateConfiguration(String configurationName, Configuration parameters)
        {
            // An existing name keeps its first Configuration; a later call with other parameters
            // is silently ignored for the configuration.
            if (!configurations.ContainsKey(configurationName))
            {
                Debug.Log("not exist datamanager");
                configurations.Add(configurationName, parameters);
            }

            if (!serializers.ContainsKey(configurationName))
            {
                // fileType has its enum default unless set, so configurations that never set it
                // get the serializer for that default value.
                switch (parameters.fileType)
                {
                    case ConfigurationFileType.XML:
                        serializers.Add(configurationName, new XmlSerializer(parameters.rootType));
                        break;
                    case ConfigurationFileType.RAWXML:
                        serializers.Add(configurationName, new RawXmlSerializer());
                        break;
                    case ConfigurationFileType.TRANSLATION:
                        serializers.Add(configurationName, new TranslationSerializer());
                        break;
                }
            }

        }

        /// <summary>
        /// Persists the specified data.
        /// </summary>
        /// <param name="configurationName">The same name you entered for CreateConfiguration.</param>
        /// <param name="data">Your data.</param>
        public void Persist(String configurationName, object data)
        {
            // Persist replaces any earlier data for the name.
            if (!datas.ContainsKey(configurationName))
            {
                datas.Add(configurationName, data);
            }
            else
            {
                datas.Remove(configurationName);
                datas.Add(configurationName, data);
            }
        }

        /// <summary>
        /// Gets the specified data.
        /// </summary>
        /// <returns>The data.</returns>
        /// <param name="configurationName">The same name you entered for CreateConfiguration.</param>
        public object GetData(String configurationName)
        {
            object result;

            if (datas.TryGetValue(configurationName, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Gets or loads the data.
        /// </summary>
        /// <returns>The data from its local persistance or from the file defined by its configuration.</returns>
        /// <param name="configurationName">The configuration name.</param>
        public object GetOrLoadData(String configurationName)
        {
            // A stored null counts as missing, so null data is reloaded every call.
            object result = GetData(configurationName);

            if (result == null)
            {
                result = Load(configurationName);
                Persist(configurationName, result);
            }

            return result;
        }

        public void Save(String configurationName)
        {
            object serializer;
            object data;
            Configuration config;

            // All three must exist: a configuration, its serializer and persisted data; otherwise
            // a UnityException is thrown.
            if (serializers.TryGetValue(configurationName, out serializer)
                && configurations.TryGetValue(configurationName, out config)
                && datas.TryGetValue(configurationName, out data))
            {
                ((ISerializer)serializer).Save(data, config);
            }
            else
                throw new UnityException("Unable to find configuration " + configurationName);
        }

        public object Load(String configurationName)
        {
            object serializer;
            Configuration config;
            object data;

            if (serializers.TryGetValue(configurationName, out serializer) && configurations.TryGetValue(configurationName, out config))
            {
                try
                {
                    data=((ISerializer)serializer).Load(config);
                }
				catch(Exception e)
                {
					Debug.LogWarning("DataManager Load catch : "+e, this);
					// A failed read yields a fresh rootType instance, so a missing or corrupt file
					// starts with defaults instead of throwing; rootType needs a parameterless
					// constructor.
					data = Activator.CreateInstance(config.rootType);
				}
            }
            else
                throw new UnityException("Unable to load data for configuration " + configurationName);

            return data;
        }
    }
}
