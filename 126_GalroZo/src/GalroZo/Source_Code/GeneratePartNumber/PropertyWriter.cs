using System.Linq;
using GalroZo.Source_Code.Models;
using SelsaRix.Importer.GeneratePartNumber;
using SelsaRix.Serializer.Model;

namespace GalroZo.Source_Code.GeneratePartNumber
{
    /// <summary>
    /// Writes a generated part number into the design, as a parameter of the entity's schematic components;
    /// existing values are read from the entity's properties.
    /// </summary>
    internal class PropertyWriter : IPropertyWriter
    {
        /// <summary>
        /// Every storage the generator names is, in Melnotro, a parameter of the component: each placement of the
        /// entity's part gets the parameter set, added where it has none. An entity with no component in the design
        /// (the design itself) is not written.
        /// </summary>
        public bool WriteProperty(ICADEntity entity, string propName, string propValue, string storage)
        {
            var components = (entity as MelnotroPartEntity)?.GetNativeObject();
            if (components == null || components.Count == 0)
                return false;
            foreach (var component in components)
            {
                var parameter = FindParameter(component, propName) ?? component.AddSchParameter();
                parameter.SetState_Name(propName);
                parameter.SetState_Text(propValue);
            }
            return true;
        }

        public bool PropertyExist(ICADEntity entity, string propName, string configName, out string propValue)
        {
            propValue = entity.Properties?.FirstOrDefault(p => p.Name == propName)?.Value?.ToString();
            return !string.IsNullOrEmpty(propValue);
        }

        /// <summary>
        /// A part number kept in the design's BOM document is not read here, so none is reported.
        /// </summary>
        public bool BoMPropertyExist(ICADEntity entity, out string propVal)
        {
            propVal = null;
            return false;
        }

        private static ISch_Parameter FindParameter(ISch_Component component, string name)
        {
            ISch_Parameter found = null;
            var iterator = component.SchIterator_Create();
            iterator.AddFilter_ObjectSet(new TObjectSet(TObjectId.eSchParameter));
            for (var schObject = iterator.FirstSchObject(); schObject != null && found == null; schObject = iterator.NextSchObject())
            {
                var parameter = schObject as ISch_Parameter;
                if (parameter?.GetState_Name() == name)
                    found = parameter;
            }
            component.SchIterator_Destroy(ref iterator);
            return found;
        }
    }
}
