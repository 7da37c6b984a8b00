/*
 * Turns on BOMTemplate, which the base flags false, and adds no members or settings.
 */
using System.Xml.Serialization;

namespace SelsaRix.ConfigurationStore.Models
{
    [XmlRoot("BoMImportConfiguration", IsNullable = false)]
    [ConfigurationControlVisibility(ConfigurationControls.BOMTemplate, true)]
    public class ConfigurationModelSolidWorksShell : ConfigurationModel
    {
    }
}
