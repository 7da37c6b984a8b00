/*
 * Helpers that decide how schematic parameters are handled during signal creation. They detect
 * formula values and formulas that refer to themselves. They produce computed values for built-in
 * parameter names such as dates, document and project names, rules and sheet numbers, and they
 * classify directive names and names that may vary. They also build a lazily produced sequence of
 * special-string name/value pairs for a project. All methods are static and keep no state, and
 * every name comparison ignores case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;

using Melnotro.Edp.Interfaces;

using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Base.Utils.FormulaEvaluator;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Utils;

using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Interfaces.Core;

using Melnotro.Sch.SignalCreator.Extensions;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

using RT_Workspace;
using RT_Workspace.Utils.VariantUtils;

namespace Melnotro.Sch.SignalCreator.Utils
{
    public static class ParameterUtils
    {
        public static bool IsFormulaString(string value)
        {
            return FormulasUtils.IsFormulaString(value);
        }

        /// <summary>
        /// Only formula values can be recursive. The first character is dropped and the remainder
        /// is unquoted, then compared case-insensitively with the parameter's own name. A formula
        /// that refers to nothing but the parameter itself therefore returns true.
        /// </summary>
        public static bool IsDirectlyRecursive(string name, string value)
        {
            if (!IsFormulaString(value))
            {
                return false;
            }

            return StringExtensions.Unquote(value.Substring(1)).Equals(name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns true with a computed value when the parameter name is one of the recognised
        /// built-in names, and false with an empty string otherwise. Dates and times use the
        /// current culture's patterns and read the clock at call time, so repeated calls can give
        /// different results.
        /// </summary>
        public static bool TryGetParameterOverrideValue(Parameter parameter, SchematicData schematic, HierarchyPath hierarchyPath, CompilationType parameterType, Annotations annotations, out string parameterOverrideValue)
        {
            string parameterName = parameter.Name;

            if (parameterName.Equals("CurrentDate", StringComparison.OrdinalIgnoreCase))
            {
                parameterOverrideValue = (DateTime.Now).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
            else if (parameterName.Equals("CurrentTime", StringComparison.OrdinalIgnoreCase))
            {
                parameterOverrideValue = (DateTime.Now).ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
            }
            else if (parameterName.Equals("DocumentFullPathAndName", StringComparison.OrdinalIgnoreCase))
            {
                // Without a GUI only the bare file name is reported; with a GUI the full schematic
                // path is reported.
                parameterOverrideValue = IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.IsNoGUIMode() ?
                                            PathHelper.GetFileName(schematic.GetFilePath()) :
                                            schematic.GetFilePath();
            }
            else if (parameterName.Equals("DocumentName", StringComparison.OrdinalIgnoreCase))
            {
                parameterOverrideValue = PathHelper.GetFileName(schematic.GetFilePath());
            }
            else if (parameterName.Equals("ModifiedDate", StringComparison.OrdinalIgnoreCase))
            {
                parameterOverrideValue = FileHelper.GetLastWriteTime(schematic.GetFilePath()).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
            else if (parameterName.Equals("ProjectName", StringComparison.OrdinalIgnoreCase))
            {
                parameterOverrideValue = PathHelper.GetFileName(schematic.GetProject().ProjectFilePath);
            }
            else if (parameterName.Equals(nameof(SchPartDirectiveId.Rule), StringComparison.OrdinalIgnoreCase))
            {
                // The rule text is taken from the parameter's description. An empty description
                // still sets the out value but reports no override.
                parameterOverrideValue = parameter.Description;

                return parameterOverrideValue.Length != 0;
            }
            else if (parameterName.Equals("SheetNumber", StringComparison.OrdinalIgnoreCase) &&
                        parameterType == CompilationType.Sheet &&
                        annotations.TryGetSheetNumberAnnotation(schematic.GetFileName(), hierarchyPath.GetUniqueIdsPathString(), out string sheetNumberParamValue))
            {
                parameterOverrideValue = sheetNumberParamValue;
            }
            else
            {
                parameterOverrideValue = String.Empty;

                return false;
            }

            return true;
        }

        /// <summary>
        /// True for exactly five directive names, Rule, ClassName, CompClassName, DifferentialPair
        /// and DifferentialPairClassName, in any case.
        /// </summary>
        public static bool IsDirectiveParameterName(string parameterName)
        {
            return nameof(SchPartDirectiveId.Rule).Equals(parameterName, StringComparison.OrdinalIgnoreCase) || 
                    nameof(SchPartDirectiveId.ClassName).Equals(parameterName, StringComparison.OrdinalIgnoreCase) ||
                    nameof(SchPartDirectiveId.CompClassName).Equals(parameterName, StringComparison.OrdinalIgnoreCase) ||
                    nameof(SchPartDirectiveId.DifferentialPair).Equals(parameterName, StringComparison.OrdinalIgnoreCase) ||
                    nameof(SchPartDirectiveId.DifferentialPairClassName).Equals(parameterName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Any name outside the system parameter set may vary. Among system names, only Comment,
        /// Description and Footprint are allowed, so those three return true even if they are
        /// listed as system names.
        /// </summary>
        public static bool CanParameterBeVaried(string parameterName)
        {
            return !Consts.cSystemParameterNames.Values.Contains(parameterName, StringComparer.OrdinalIgnoreCase) ||
                   nameof(ParameterData.ParameterId.Comment).Equals(parameterName, StringComparison.OrdinalIgnoreCase) ||
                   nameof(ParameterData.ParameterId.Description).Equals(parameterName, StringComparison.OrdinalIgnoreCase) ||
                   nameof(ParameterData.ParameterId.Footprint).Equals(parameterName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Runs as an iterator, so nothing is evaluated until the result is enumerated, and the
        /// main-thread check happens at that time. The build number and every EDMS special string
        /// come first. VariantName is yielded exactly once on either branch, while
        /// PCBConfigurationName appears only on the main thread.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> CollectSpecialStringsParameters(ProjectData project, SchematicData schematic, IOriginalProjectProvider origProjectProvider, IReadOnlyDictionary<string, string> parameters)
        {
            yield return (new KeyValuePair<string, string>("Application_BuildNumber",
                                    ApplicationUtils.GetApplicationBuildNumber(project.SpecialStringResolver)));

            foreach (string specialStrings in Rt_EDMS.Consts.cEDM_SpecialStrings.Values)
            {
                yield return (new KeyValuePair<string, string>(
                                    specialStrings,
                                    ApplicationUtils.GetEDMSpecialStringValue(specialStrings, project.SpecialStringResolver)));
            }

            if (IoCProvider.Resolve<ISynchronizationContext>().IsMainThread())
            {
                // A missing original project gives an empty configuration name, and a missing
                // project or variant gives the no-variations label.
                yield return (new KeyValuePair<string, string>(
                                        "PCBConfigurationName",
                                        origProjectProvider.OriginalProject?.DM_GetDefaultConfigurationName() ?? String.Empty));
                yield return (new KeyValuePair<string, string>(
                                        "VariantName",
                                        origProjectProvider.OriginalProject?.DM_CurrentProjectVariant()?.DM_Description() ?? "[No Variations]"));
            }
            else
            {
                yield return (new KeyValuePair<string, string>(
                                        "VariantName",
                                        "[No Variations]"));
            }

            // The two version-control revision entries are produced only when some non-null
            // parameter value contains VersionControl_ in any case. Revisions are therefore
            // queried only when a parameter might use them.
            if (parameters.Values.Any(paramValue => paramValue != null && paramValue.Contains("VersionControl_", StringComparison.OrdinalIgnoreCase)))
            {
                string parameterName = TSystemParameterKind.VCS_ProjectRevision.DisplayValue();
                string originalDirPath = ParameterUtils.GetDocumentRelatedParameterName(parameterName, Path.GetDirectoryName(project.ProjectFilePath), schematic.GetFilePath());

                yield return (new KeyValuePair<string, string>(
                                        parameterName,
                                        ApplicationUtils.GetVcsRevisionStringExt(originalDirPath, project.SpecialStringResolver, schematic.GetFilePath())));

                parameterName = TSystemParameterKind.VCS_ProjectRevisionHeadBranch.DisplayValue();

                yield return (new KeyValuePair<string, string>(
                                        parameterName,
                                        ApplicationUtils.GetVcsRevisionStringExt(parameterName, project.SpecialStringResolver, Path.GetDirectoryName(project.ProjectFilePath))));
            }
        }

        /// <summary>
        /// Builds a name suffixed with the schematic's path relative to the project folder. With
        /// folder C:\Proj and schematic C:\Proj\Sub\A.SchDoc, the text after the folder is
        /// \Sub\A.SchDoc. The leading backslash is trimmed, giving name_Sub\A.SchDoc. Returns empty
        /// when either path is empty, when the schematic path does not start with the folder, or
        /// when both paths are equal.
        /// </summary>
        private static string GetDocumentRelatedParameterName(string parameterName, string projectDirectoryPath, string schematicFilePath)
        {
            if (String.IsNullOrEmpty(projectDirectoryPath) ||
                String.IsNullOrEmpty(schematicFilePath) ||
                !schematicFilePath.StartsWith(projectDirectoryPath, StringComparison.OrdinalIgnoreCase) ||
                String.Equals(projectDirectoryPath, schematicFilePath, StringComparison.OrdinalIgnoreCase))
            {
                return String.Empty;
            }

            string relativeDocumentPath = schematicFilePath.Substring(projectDirectoryPath.Length).TrimStart(new char[] { '\\' });
            return (parameterName + "_" + relativeDocumentPath);
        }
    }
}
