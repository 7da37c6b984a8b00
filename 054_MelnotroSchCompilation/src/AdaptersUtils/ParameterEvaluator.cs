/*
 * Turns the contents of schematic labels and text frames into display text, evaluating formulas
 * when asked. A label with a formula property either takes the owner description or, if its text
 * looks like a formula, is evaluated whole. A text frame may hold several embedded formulas, and
 * each is replaced in place. Evaluation finds the owning project through the dynamic compiler
 * watcher and resolves the hierarchy path of the current room's physical document when there is
 * one. It then hands the project data, options, annotations and current variant to
 * FormulaEvaluatorUtils. The project reference and the no-GUI flag are resolved on first use and
 * cached per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Cache;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Design;
using Rt_Schematic;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.Base.Utils.FormulaEvaluator;
using Melnotro.Sch.SignalCreator.Project;
using RT_Workspace;
using Melnotro.Sch.Base.Settings;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    public class ParameterEvaluator : IParameterEvaluator
    {
        public string Evaluate(ISch_Label label, bool evaluateFormula, string ownerDescription)
        {
            // Null text becomes empty, and empty text is returned without looking at the formula.
            string result = label.GetState_Text() ?? string.Empty;
            if (result.Length != 0 && evaluateFormula)
            {
                string? formula = label.GetState_Formula();
                // A missing formula, or the "CalculateFormula" marker, leaves the text as it is.
                if (!string.IsNullOrEmpty(formula) && !string.Equals(formula, "CalculateFormula"))
                {
                    // A "Description" formula in any casing returns the owner description, but
                    // only when that description is non-empty.
                    if (string.Equals(formula, "Description", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(ownerDescription))
                    {
                        return ownerDescription;
                    }

                    if (FormulasUtils.IsFormulaString(result) && label is SchLabel schLabel)
                    {
                        // If the project or schematic can't be resolved, evaluation returns null,
                        // and that null is what this method returns.
                        result = Evaluate(schLabel, result);
                    }
                }
            }

            return result;
        }

        public string Evaluate(ISch_TextFrame textFrame, bool evaluateFormula)
        {
            string result = textFrame.GetState_Text() ?? string.Empty;
            if (evaluateFormula && FormulasUtils.IsTextFrameFormulaString(result) && textFrame is SchTextFrame schTextFrame)
            {
                IList<string> formulas = FormulasUtils.ParseTextFrameFormulas(result);
                if (formulas.Count > 0)
                {
                    int startingPosition = 0;
                    // Formulas are replaced in order. Each search starts after the previous
                    // replacement, so if a formula occurs twice, the second search begins past the
                    // first inserted value.
                    foreach (string formula in formulas)
                    {
                        // Escaped formulas are kept as literal text with their escape characters
                        // removed, instead of being evaluated.
                        string evaluatedValue = FormulasUtils.IsTextFrameFormulaEscaped(formula)
                            ? FormulasUtils.RemoveTextFrameFormulaEscapeCharacters(formula)
                            : Evaluate(schTextFrame, formula);

                        // A null or empty value leaves the formula text in place and does not move
                        // the search position.
                        if (!string.IsNullOrEmpty(evaluatedValue))
                        {
                            startingPosition = result.IndexOf(formula, startingPosition, StringComparison.Ordinal);
                            if (startingPosition > -1)
                            {
                                result = result.ReplaceFirst(formula, evaluatedValue, startingPosition);
                                // Moving past the inserted value keeps its contents from matching
                                // a later formula.
                                startingPosition += evaluatedValue.Length;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null unless all of these hold: the owner document is a SchDocument, the compiler
        /// service is a DynamicCompilerChangesWatcher, the document maps to a project file, and the
        /// schematic is found in that project's data.
        /// </summary>
        private string? Evaluate(SchGraphicalObject graphicalObject, string result)
        {
            if (graphicalObject.GetState_OwnerSchDocument() is SchDocument sourceDoc &&
                IoCProvider.Resolve<ISchDynamicCompilatorExt>() is DynamicCompilerChangesWatcher compilerWatcher)
            {
                string projectFileName = compilerWatcher.GetOwnerProjectPath(sourceDoc.GetState_DocumentName());

                if (!string.IsNullOrEmpty(projectFileName))
                {
                    // Without a current room, or without a matching physical document, evaluation
                    // uses the empty hierarchy path.
                    HierarchyPath projectHierarchyPath = HierarchyPath.Empty;

                    string currentRoomName = sourceDoc.GetCurrentRoomName();
                    if (!string.IsNullOrEmpty(currentRoomName))
                    {
                        InitProjectReference();
                        if (projectReference.GetPhysicalDocument(projectFileName,
                                sourceDoc.GetState_DocumentName(), currentRoomName) is DocumentPhysicalAdapter physicalDocument)
                        {
                            projectHierarchyPath = physicalDocument.HierarchyPath;
                        }
                    }

                    ProjectData projectData = compilerWatcher.GetOrAddProjectWatcher(projectFileName).GetProjectData();
                    SchematicData? relevantSchematic = projectData.GetSchematicByPath(sourceDoc.GetState_DocumentName());
                    ProjectVariant currentProjectVariant = GetCurrentProjectVariant(projectData.Owner);

                    if (relevantSchematic != null)
                    {
                        IProjectContainer projectContainer = projectData.Owner;
                        return FormulaEvaluatorUtils.Evaluate(result, graphicalObject, projectData, relevantSchematic, 
                            projectHierarchyPath, projectContainer.ProjectOptions, projectContainer.Annotations, projectContainer, currentProjectVariant);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves the project reference only on first use.
        /// </summary>
        private void InitProjectReference()
        {
            if (projectReference == null)
            {
                projectReference = IoCProvider.Resolve<IProjectReference>();
            }
        }

        private ProjectVariant GetCurrentProjectVariant(IProjectContainer projectContainer)
        {
            // The no-GUI setting is read once and cached for later calls.
            if (noGuiMode == null)
            {
                noGuiMode = IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.IsNoGUIMode();
            }

            ProjectVariantId currentProjectVariantId = projectContainer.CurrentProjectVariantId;
            // In no-GUI mode, the current variant is read from the underlying project instead of
            // the container's stored id. No current variant maps to NoVariations.
            if (noGuiMode.Value)
            {
                using ComWrapperExt<IProjectVariant> currentProjectVariant = new(projectContainer.OriginalProject?.DM_CurrentProjectVariant(), projectContainer.OriginalProject);
                currentProjectVariantId = currentProjectVariant.Value == null ? ProjectVariantId.NoVariations : new ProjectVariantId(currentProjectVariant.Value.DM_UniqueId(), currentProjectVariant.Value.DM_Description());
            }

            // Returns the default value when no variant has the chosen id.
            return projectContainer.Variants.FirstOrDefault(v => v.Id == currentProjectVariantId);
        }

        private IProjectReference? projectReference;
        private bool? noGuiMode;
    }
}
