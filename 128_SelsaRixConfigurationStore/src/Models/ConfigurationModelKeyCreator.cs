/*
 * Declares no members and no visibility attributes of its own, only the shared XML root name.
 */
using System.Xml.Serialization;

namespace SelsaRix.ConfigurationStore.Models
{
    [XmlRoot("BoMImportConfiguration", IsNullable = false)]
    public class ConfigurationModelKeyCreator : ConfigurationModel
    {
    }
}
