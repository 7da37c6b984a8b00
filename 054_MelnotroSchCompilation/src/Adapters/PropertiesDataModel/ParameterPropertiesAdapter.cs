/*
 * Wraps one net parameter for a properties view and fixes, once in the constructor, its display
 * name, its value, the underlying schematic parameter and, when editable, its parameter set. Rule
 * parameters are split into a rule name and the text inside brackets, and the two class parameter
 * names are replaced by display labels. All other names and values pass through unchanged, with
 * null turned into an empty string. The getters only return these stored values.
 */
using System;
using Melnotro.Sch.Core.Extensions;
using RT_PropertiesDataModel;

namespace Melnotro.Sch.Compilation.Adapters.PropertiesDataModel
{
    // ----------------------------------------------------------------------------
    //   Summary:
    //      ParameterPropertiesAdapter
    // ----------------------------------------------------------------------------
    public class ParameterPropertiesAdapter : IParameterProperties
    {
        // ------------------------------------------------------------------------
        //   Summary:
        //      Constructor of ParameterPropertiesAdapter
        // ------------------------------------------------------------------------
        public ParameterPropertiesAdapter(ParameterAdapter baseParameter)
        {
            // Null when the parameter has no data or its owner is not an ISch_Parameter.
            parameter = baseParameter.Parameter.ParameterData?.GetOwner() as Rt_Schematic.ISch_Parameter;

            // A parameter set is recorded only for parameters owned by a directive placed on a
            // single connection link; IsReadOnly tests for it.
            if (baseParameter.OriginalOwnerObject is NetItemDirectiveAdapter directiveAdapter)
            {
                var schematicData = directiveAdapter.OwnerDocument.Schematic;
                if (directiveAdapter.DirectiveObject.IsPlacedOnlyOnSingleConnectionLink(schematicData.GetConnectionLink))
                {
                    parameterSet = directiveAdapter.DirectiveObject.SchData?.GetOwner() as Rt_Schematic.ISch_ParameterSet;
                }
            }

            // A null name or value becomes empty, so the string checks below never see null.
            string parameterName = baseParameter.DM_Name() ?? string.Empty;
            string parameterValue = baseParameter.DM_Value() ?? string.Empty;

            if ("Rule".Equals(parameterName, StringComparison.OrdinalIgnoreCase))
            {
                int indexOfOpeningBrace = parameterValue.IndexOf('[');
                // The search for ] starts after the [, so a ] before it is ignored; when [ is
                // missing, the search starts at 0.
                int indexOfClosingBrace = parameterValue.IndexOf(']', indexOfOpeningBrace + 1);
                // Both brackets must be present; otherwise the name stays Rule and the value is
                // left whole.
                if (indexOfOpeningBrace != -1 && indexOfClosingBrace != -1)
                {
                    // For example, "Width [Min=10]" gives the name "Width" with trailing spaces
                    // trimmed and the value "Min=10"; any text after ] is dropped.
                    parameterName = parameterValue.Substring(0, indexOfOpeningBrace).TrimEnd();
                    parameterValue = parameterValue.Substring(indexOfOpeningBrace + 1, indexOfClosingBrace - indexOfOpeningBrace - 1);
                }
            }
            else if ("ClassName".Equals(parameterName, StringComparison.OrdinalIgnoreCase))
            {
                parameterName = "Net Class Name";
            }
            else if ("DifferentialPairClassName".Equals(parameterName, StringComparison.OrdinalIgnoreCase))
            {
                parameterName = "Diff. Pair Net Class Name";
            }

            name = parameterName;
            value = parameterValue;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetName
        // ------------------------------------------------------------------------
        public string GetName()
        {
            return name;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetValue
        // ------------------------------------------------------------------------
        public string GetValue()
        {
            return value;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetParameter
        // ------------------------------------------------------------------------
        public object GetParameter()
        {
            return parameter;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      IsReadOnly
        // ------------------------------------------------------------------------
        public bool IsReadOnly()
        {
            // The parameter is read-only whenever no parameter set was recorded, including when
            // the directive's owner is not an ISch_ParameterSet.
            return parameterSet == null;
        }
        
        // ------------------------------------------------------------------------
        //   Summary:
        //      GetParameterSet
        // ------------------------------------------------------------------------
        public object GetParameterSet()
        {
            return parameterSet;
        }

        private readonly string name;
        private readonly string value;
        private readonly Rt_Schematic.ISch_Parameter parameter;
        private readonly Rt_Schematic.ISch_ParameterSet parameterSet;
    }
}
