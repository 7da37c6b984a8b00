/*
 * Lets a schematic sheet's rule parameters be edited through the interactive-properties model, on
 * top of its template-aware base. EditParameter decodes a rule parameter into a parameter list and
 * declines when the list is empty or the rule names the SchematicRuleEdit action. Otherwise it
 * writes the list back to the rule inside InvokeDomainMethod.
 */
using System;
using System.Text;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt = Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Data object to support interactive-properties for Schematic Sheet document object.
    /// </summary>
    public class SchDocumentDataObject : SchDocumentWithTemplateDataObject
    {
        public override bool EditParameter(SchParameterWrapper parameter)
        {
            // The cast throws InvalidCastException if the wrapper holds anything other than an
            // ISch_Parameter.
            Rt.ISch_Parameter schParam = (Rt.ISch_Parameter)parameter.WrappedObject;

            // Get list of parameters from rule definition.
            StringBuilder ruleParametersString;
            // Decoding uses the sheet's MeasurementSystem and also returns the rule text through
            // the out argument.
            DXP.ParameterList outParamList = SchHelper.DecodeRuleParameters(schParam, MeasurementSystem, out ruleParametersString);
            // Loads the list from that returned rule text. An empty result ends the edit with
            // false, and the rule is left unchanged.
            outParamList.SetParameters(ruleParametersString.ToString());
            if (outParamList.Count == 0)
                return false;

            // Check if parameters were decoded or if they are editable.
            DXP.Parameter actionParam = outParamList.FindParameter("Action");
            // The action match ignores case, so "schematicruleedit" also returns false without
            // updating the rule.
            if (actionParam != null && string.Equals(actionParam.Value, "SchematicRuleEdit", StringComparison.OrdinalIgnoreCase))
                return false;

            InvokeDomainMethod(() =>
            {
                // Update rule.
                SchHelper.UpdateRule(outParamList, schParam);
            });

            return true;
        }

        #region --- Construction ---

        public SchDocumentDataObject() { }

        public SchDocumentDataObject(Rt.ISch_Sheet parentObject, IDataObjectHelper DataObjectHelper)
                      : base(parentObject, DataObjectHelper) { }

        #endregion -- Construction ---

        #region --- Domain ---

        protected Rt.ISch_Sheet ParentObject
        {
            get { return base.ParentObject as Rt.ISch_Sheet; }
        }

        public override int ObjectId
        {
            get { return (int)Rt.TObjectId.eSchDocument; }
        }

        #endregion --- Domain ---
    }
}
