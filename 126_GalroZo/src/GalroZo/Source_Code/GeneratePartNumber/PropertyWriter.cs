using System.Linq;
using SelsaRix.Importer.GeneratePartNumber;
using SelsaRix.Serializer.Model;

namespace GalroZo.Source_Code.GeneratePartNumber
{
    /// <summary>
    /// Melnotro keeps a generated part number in the SelsaRix catalog, where the importer puts it,
    /// so nothing is written into the design; existing values are read from the entity's properties.
    /// </summary>
    internal class PropertyWriter : IPropertyWriter
    {
        public bool WriteProperty(ICADEntity entity, string propName, string propValue, string storage)
        {
            return true;
        }

        public bool PropertyExist(ICADEntity entity, string propName, string configName, out string propValue)
        {
            propValue = entity.Properties?.FirstOrDefault(p => p.Name == propName)?.Value?.ToString();
            return !string.IsNullOrEmpty(propValue);
        }

        public bool BoMPropertyExist(ICADEntity entity, out string propVal)
        {
            propVal = null;
            return false;
        }
    }
}
