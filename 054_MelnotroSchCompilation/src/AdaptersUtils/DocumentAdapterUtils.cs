/*
 * Static helpers that create, override and evaluate parameters for a document adapter. Each one
 * picks the physical or logical compilation context by checking whether the document is a
 * DocumentPhysicalAdapter.
 */
#nullable enable

using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    public static class DocumentAdapterUtils
    {
        /// <summary>
        /// Creates a hidden data parameter with the given name and empty value fields, and wraps it
        /// in a ParameterInfo. If the owner document defines an override for it, that value
        /// replaces the empty one.
        /// </summary>
        public static ParameterInfo CreateParameterInfo(string dataParameterName, DocumentAdapter ownerDocument)
        {
            var dataParameter = new SchDataParameter(null, Rt_Schematic.TObjectId.eParameter);
            dataParameter.SetIsHidden(true);
            dataParameter.SetName(dataParameterName);
            var parameterData = DataModelUtils.CreateParameter(dataParameter, dataParameterName, string.Empty, string.Empty);
            var parameterInfo = new ParameterInfo(parameterData);
            if (TryGetParameterOverrideValue(parameterData, ownerDocument, out var overrideValue))
            {
                parameterInfo.SetValue(overrideValue);
            }

            return parameterInfo;
        }

        /// <summary>
        /// Physical documents are looked up with their own hierarchy path, CompilationType.Physical
        /// and their project's annotations. Every other document uses HierarchyPath.Empty with
        /// CompilationType.Logical.
        /// </summary>
        public static bool TryGetParameterOverrideValue(Parameter parameter, DocumentAdapter ownerDocument,
            out string parameterOverrideValue)
        {
            if (ownerDocument is DocumentPhysicalAdapter ownerPhysicalDocument)
            {
                return ParameterUtils.TryGetParameterOverrideValue(parameter, ownerPhysicalDocument.Schematic,
                    ownerPhysicalDocument.HierarchyPath, CompilationType.Physical, ownerPhysicalDocument.Project.Annotations,
                    out parameterOverrideValue);
            }

            return ParameterUtils.TryGetParameterOverrideValue(parameter, ownerDocument.Schematic,
                HierarchyPath.Empty, CompilationType.Logical, ownerDocument.Project.Annotations, out parameterOverrideValue);
        }

        public static void EvaluateParameters(ParametersProvider parametersProvider, DocumentAdapter ownerDocument)
        {
            var projectAdapter = ownerDocument.Project;
            // Same split as the override lookup: only physical documents supply a hierarchy path.
            var hierarchyPath = ownerDocument is DocumentPhysicalAdapter ownerPhysicalDocument
                ? ownerPhysicalDocument.HierarchyPath
                : HierarchyPath.Empty;
            FormulaEvaluatorUtils.Evaluate(parametersProvider, projectAdapter.ProjectData,
                ownerDocument.Schematic, hierarchyPath,
                projectAdapter.ProjectOptions, projectAdapter.Annotations,
                projectAdapter.OrigProjectProvider);
        }
    }
}
