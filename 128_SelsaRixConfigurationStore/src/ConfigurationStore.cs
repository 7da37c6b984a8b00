using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using SelsaRix.ConfigurationStore.Enums;
using SelsaRix.ConfigurationStore.Models;

namespace SelsaRix.ConfigurationStore
{
    /// <summary>
    /// Loads and saves one tool's settings as XML in the user's application data folder, one file
    /// per model type, e.g. "%APPDATA%\SelsaRix\ConfigurationModelMelnotro.xml".
    /// </summary>
    public class ConfigurationStore<T> where T : ConfigurationModel, new()
    {
        public ConfigurationStore()
        {
            FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "SelsaRix", typeof(T).Name + ".xml");
        }

        public string FilePath { get; }

        /// <summary>
        /// The settings last read or saved; null until GetConfiguration runs.
        /// </summary>
        public T Configuration { get; private set; }

        public EBOMType BOMtype => Configuration?.BOMtype ?? EBOMType.MultiLevelBOM;

        public string ConfigurationFolder => Path.GetDirectoryName(FilePath);

        public int LogLevel => Configuration?.LogLevel ?? 0;

        public string ApiUrl => Configuration?.UrlApi;

        public string UserLogin => Configuration?.UserLogin;

        public string UserPassword => Configuration?.UserPassword;

        /// <summary>
        /// Reads the file each time; a missing file gives a new model with its defaults.
        /// </summary>
        public T GetConfiguration()
        {
            if (!File.Exists(FilePath))
            {
                Configuration = new T();
                return Configuration;
            }

            var serializer = new XmlSerializer(typeof(T));
            serializer.UnknownElement += (sender, e) => ReadAlternativeName((T)e.ObjectBeingDeserialized, e.Element.Name, e.Element.InnerText);
            using (var stream = File.OpenRead(FilePath))
            {
                Configuration = (T)serializer.Deserialize(stream);
            }
            return Configuration;
        }

        public void SaveConfiguration(T configuration)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = File.Create(FilePath))
            {
                serializer.Serialize(stream, configuration);
            }
            Configuration = configuration;
        }

        // An element under an older name fills each property that names it and is still empty.
        private static void ReadAlternativeName(T configuration, string elementName, string value)
        {
            var properties = typeof(T).GetProperties().Where(p =>
                p.GetCustomAttributes<XmlAlternativeNameAttribute>().Any(a => a.Name == elementName));
            foreach (var property in properties)
            {
                if (property.GetValue(configuration) == null)
                    property.SetValue(configuration, value);
            }
        }
    }
}
