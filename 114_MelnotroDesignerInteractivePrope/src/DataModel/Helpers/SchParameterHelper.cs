using System;
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Schematic parameter helpers shared by the factory and the data objects.
    /// </summary>
    public static class SchParameterHelper
    {
        /// <summary>
        /// The object the panel edits for a parameter: its safe parameter object, or the parameter
        /// itself when it has none.
        /// </summary>
        public static ISch_BasicContainer GetSafeParameterObject(ISch_Parameter parameter)
        {
            return parameter?.GetSafeParameterObject() ?? parameter;
        }

        /// <summary>
        /// What a parameter stands for: a directive's "Rule" or "ClassName", a component link
        /// ("ComponentLink1URL"...), else a user parameter.
        /// </summary>
        public static ParameterType GetParameterType(ISch_Parameter parameter)
        {
            var name = parameter?.GetState_Name() ?? string.Empty;
            if (string.Equals(name, "Rule", StringComparison.OrdinalIgnoreCase))
                return ParameterType.Rule;
            if (string.Equals(name, "ClassName", StringComparison.OrdinalIgnoreCase))
                return ParameterType.Class;
            if (name.StartsWith("ComponentLink", StringComparison.OrdinalIgnoreCase))
                return ParameterType.Link;
            return ParameterType.Parameter;
        }

        /// <summary>
        /// The special strings a text on the document can hold: "=" and the name of each of the
        /// document's own parameters, which the text then shows as that parameter's value.
        /// </summary>
        public static IEnumerable<string> GetSpecialStrings(ISch_Document document) =>
            Melnotro.Edp.Classes.Utils.SchHelper.GetAllParameters(document, true).Select(parameter => "=" + parameter.GetState_Name()).Distinct().ToList();

        /// <summary>The component that owns a parameter, such as a designator; null for a parameter on its own.</summary>
        public static ISch_Component GetParentComponent(ISch_Parameter parameter)
        {
            return parameter?.GetState_Container() as ISch_Component;
        }
    }
}
