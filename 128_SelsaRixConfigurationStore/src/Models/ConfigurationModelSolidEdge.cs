/*
 * Turns on CloudConfiguration, DefaultCatalog and UseCategories, which the base flags false. Adds
 * ExtractDisplayConfigurations, a plain auto-property that starts false and raises no
 * PropertyChanged.
 */
using System.Xml.Serialization;

namespace SelsaRix.ConfigurationStore.Models
{
    [XmlRoot("BoMImportConfiguration", IsNullable = false)]
    [ConfigurationControlVisibility(ConfigurationControls.CloudConfiguration, true)]
    [ConfigurationControlVisibility(ConfigurationControls.DefaultCatalog, true)]
    [ConfigurationControlVisibility(ConfigurationControls.UseCategories, true)]
    public class ConfigurationModelSolidEdge : ConfigurationModel
    {
        public ConfigurationModelSolidEdge()
            : base()
        {
        }

        /// <summary>
        /// Configurations will be exported as display configurations
        /// </summary>
        public bool ExtractDisplayConfigurations { get; set; }
    }
}
