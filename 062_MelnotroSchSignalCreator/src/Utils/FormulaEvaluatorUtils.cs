using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils.FormulaEvaluator;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.SignalCreator.Utils
{
    /// <summary>
    /// Evaluates the formulas ("=...") among an object's parameter values. A formula may name the
    /// object's other parameters, the sheet's, the project's and the special strings; the nearer
    /// scope wins.
    /// </summary>
    public static class FormulaEvaluatorUtils
    {
        private const int ProjectLevel = 0;
        private const int SheetLevel = 1;
        private const int ObjectLevel = 2;
        private const int VariablesLevel = 4;

        /// <summary>
        /// Evaluates the formulas with the object's own parameters alone. Nothing changes and false
        /// comes back when a formula needs more than that.
        /// </summary>
        public static bool EvaluateFast(ParametersProvider parametersProvider)
        {
            var evaluator = new FormulaEvaluator(false);
            foreach (ParameterInfo parameter in parametersProvider.Map.Values)
            {
                evaluator.Add(parameter.Name, parameter.Value);
            }

            bool allKnown = true;
            evaluator.ParameterProcessed += name => allKnown &= parametersProvider.Map.ContainsKey(name);
            Dictionary<string, string> values = evaluator.Evaluate();
            if (!allKnown || values.Any(pair => IsFormulaOf(parametersProvider, pair.Key) && IsFailed(pair.Value)))
            {
                return false;
            }

            Apply(parametersProvider, values);
            return true;
        }

        /// <summary>
        /// Evaluates the formulas with the object's parameters, the sheet's (with their values for
        /// this sheet instance), the project's, the special strings and the extra variables.
        /// </summary>
        public static void Evaluate(ParametersProvider parametersProvider, ProjectData project, SchematicData schematic,
            HierarchyPath hierarchyPath, ProjectOptions projectOptions, Annotations annotations,
            IOriginalProjectProvider origProjectProvider, ProjectVariant projectVariant = null,
            IReadOnlyDictionary<string, string> extraVariables = null)
        {
            var evaluator = new FormulaEvaluator(true);
            var projectParameters = projectOptions.Parameters.ToDictionary(pair => pair.Key, pair => pair.Value, System.StringComparer.OrdinalIgnoreCase);
            if (projectVariant != null)
            {
                foreach (var pair in projectVariant.Parameters)
                {
                    projectParameters[pair.Key] = pair.Value;
                }
            }

            foreach (var pair in projectParameters)
            {
                evaluator.Add(pair.Key, pair.Value, ProjectLevel);
            }

            if (origProjectProvider != null)
            {
                var allValues = parametersProvider.Map.Values.ToDictionary(parameter => parameter.Name, parameter => parameter.Value);
                foreach (var pair in ParameterUtils.CollectSpecialStringsParameters(project, schematic, origProjectProvider, allValues))
                {
                    evaluator.Add(pair.Key, pair.Value, ProjectLevel);
                }
            }

            foreach (Parameter parameter in schematic?.Parameters ?? Enumerable.Empty<Parameter>())
            {
                string value = ParameterUtils.TryGetParameterOverrideValue(parameter, schematic, hierarchyPath ?? HierarchyPath.Empty,
                    CompilationType.Sheet, annotations, out string overrideValue) ? overrideValue : parameter.Value;
                evaluator.Add(parameter.Name, value, SheetLevel);
            }

            foreach (ParameterInfo parameter in parametersProvider.Map.Values)
            {
                evaluator.Add(parameter.Name, parameter.Value, ObjectLevel);
            }

            foreach (var pair in extraVariables ?? new Dictionary<string, string>())
            {
                evaluator.Add(pair.Key, pair.Value, VariablesLevel);
            }

            if (projectVariant != null)
            {
                evaluator.Add("VariantName", projectVariant.Description, VariablesLevel);
            }

            Apply(parametersProvider, evaluator.Evaluate());
        }

        /// <summary>
        /// Evaluates one formula that a graphical object (e.g. a text frame) shows on the sheet,
        /// with the sheet's and the project's parameters; the formula itself is the object's only
        /// parameter.
        /// </summary>
        public static string Evaluate(string formula, Melnotro.Sch.DataModel.EngineObjects.SchGraphicalObject graphicalObject,
            ProjectData project, SchematicData schematic, HierarchyPath hierarchyPath, ProjectOptions projectOptions,
            Annotations annotations, IOriginalProjectProvider origProjectProvider, ProjectVariant projectVariant)
        {
            var parametersProvider = new ParametersProvider(Rt_Schematic.TObjectId.eTextFrame, project);
            // A name no parameter has, so the formula cannot stand for another parameter.
            var formulaParameter = new ParameterInfo("#Formula", formula);
            parametersProvider.AddOrUpdate(formulaParameter.Name, formulaParameter);
            Evaluate(parametersProvider, project, schematic, hierarchyPath, projectOptions, annotations, origProjectProvider, projectVariant);
            return formulaParameter.Value;
        }

        private static bool IsFormulaOf(ParametersProvider parametersProvider, string name)
        {
            return name != null && parametersProvider.Map.TryGetValue(name, out ParameterInfo parameter) &&
                   ParameterUtils.IsFormulaString(parameter.Value);
        }

        private static bool IsFailed(string value)
        {
            return value == null || value == "#NAME?" || ParameterUtils.IsFormulaString(value);
        }

        /// <summary>
        /// Each formula parameter takes its result as value and keeps the formula as raw value.
        /// </summary>
        private static void Apply(ParametersProvider parametersProvider, IReadOnlyDictionary<string, string> values)
        {
            foreach (ParameterInfo parameter in parametersProvider.Map.Values)
            {
                if (ParameterUtils.IsFormulaString(parameter.Value) && values.TryGetValue(parameter.Name, out string value) && value != null)
                {
                    parameter.SetOverrideRawValue(parameter.RawValue);
                    parameter.SetValue(value);
                }
            }
        }
    }
}
