/*
 * Writes a named property to a CAD entity and checks for an existing property or BOM property,
 * returning its value via out.
 */
using SelsaRix.Serializer.Model;

namespace SelsaRix.Importer.GeneratePartNumber
{
    public interface IPropertyWriter 
    {
        bool WriteProperty(ICADEntity entity, string propName, string propValue, string storage);
        bool PropertyExist(ICADEntity entity, string propName, string configName, out string propValue);
        bool BoMPropertyExist(ICADEntity entity, out string propVal);
    }
}
