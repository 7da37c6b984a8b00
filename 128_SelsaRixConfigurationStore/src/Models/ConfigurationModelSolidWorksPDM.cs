/*
 * Turns off BOMtype, which the base flags true, and repeats the base's false flag for BOMTemplate.
 * Adds no members.
 */
using System.Xml.Serialization;

namespace SelsaRix.ConfigurationStore.Models
{
    [XmlRoot("BoMImportConfiguration", IsNullable = false)]
    [ConfigurationControlVisibility(ConfigurationControls.BOMtype, false)]
    [ConfigurationControlVisibility(ConfigurationControls.BOMTemplate, false)]
    public class ConfigurationModelSolidWorksPDM : ConfigurationModel
    {
    }
}
