/*
 * Adds no members. Its attributes turn on CloudConfiguration, DefaultCatalog, SendDrawingToCloud
 * and UseCategories, which the base flags false, and SendDXFDrawingToCloud, which the base leaves
 * unflagged.
 */
using System.Xml.Serialization;

namespace SelsaRix.ConfigurationStore.Models
{
    [XmlRoot("BoMImportConfiguration", IsNullable = false)]
    [ConfigurationControlVisibility(ConfigurationControls.CloudConfiguration, true)]
    [ConfigurationControlVisibility(ConfigurationControls.DefaultCatalog, true)]
    [ConfigurationControlVisibility(ConfigurationControls.SendDrawingToCloud, true)]
    [ConfigurationControlVisibility(ConfigurationControls.SendDXFDrawingToCloud, true)]
    [ConfigurationControlVisibility(ConfigurationControls.UseCategories, true)]
    public class ConfigurationModelInventor : ConfigurationModel
    {
    }
}
