namespace Melnotro.Sch.SignalCreator.ModelUtils
{
    using System;
    using System.Collections.Generic;
    using Melnotro.Sch.Base.Utils;
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.Core.DesignUtils;
    using Melnotro.Sch.Core.Extensions;
    using Melnotro.Sch.Core.InterfaceProviders;
    using Melnotro.Sch.SignalCreator.Model;
    using Melnotro.Sch.SignalCreator.Project;
    using Melnotro.Sch.SignalCreator.Utils;
    using RT_ProductFeatureInterfaces;
    using Rt_Schematic;
    using SchematicUtils = Melnotro.Sch.Core.DesignUtils.SchematicUtils;

    /// <summary>
    /// Static class that holds related methods for the <see cref="PartInfo"/> class.
    /// </summary>
    public static class PartInfoUtils
    {
        /// <summary>
        /// Creates and initializes the <see cref="ParametersProvider"/> class from the given <paramref name="part"/>.
        /// Only virtual parameters are created there (used by the <see cref="RT_CfgData.TFormula"/> interface.
        /// Part component parameters are loaded later.
        /// There is also extra processing for <see cref="ISchematicFeatures.ComponentClassesAndEnhancementParameterSet"/>.
        /// </summary>
        /// <param name="part">The part to load component parameters from. It also loads blanket and parameter sets if the feature is enabled.</param>
        /// <param name="hierarchyPath">Needed to load the the blanket and parameter sets.</param>
        /// <param name="project">Needed to load the the blanket and parameter sets.</param>
        public static ParametersProvider GetParametersFromPart(Part part, HierarchyPath hierarchyPath, ProjectData project)
        {
            var parametersProvider = new ParametersProvider(TObjectId.cTObjectId_Component, project);

            var schematicFeatures = IoCProvider.Resolve<ISchematicFeatures>();

            // Get the component parameters
            foreach (var parameter in part.Parameters)
            {
                var parameterName = parameter.Name;
                var parameterInfo = new ParameterInfo(
                    parameter,
                    isVirtual: parameterName.Equals("Designator", StringComparison.OrdinalIgnoreCase));

                parametersProvider.TryAdd(parameterName, parameterInfo);
            }

            // Handle the virtual parameters
            if (!parametersProvider.Map.TryGetValue("Comment", out var commentInfo))
            {
                commentInfo = new ParameterInfo(part.GetComment(), isVirtual: true);
                parametersProvider.AddOrUpdate("Comment", commentInfo);
            }
            else
            {
                // We need to set IsVirtual to true because we need the *virtual* part, not the real one
                // we need this info to generate the correct NLIST data
                commentInfo.SetIsVirtual(isVirtual: true);
            }

            var virtualParameters = part.SchData;
            AddVirtualParameter(parametersProvider, "Description", virtualParameters.GetComponentDescription());
            AddVirtualParameter(parametersProvider, "Library Reference", virtualParameters.GetDesignItemId());

            var librarySourceName = virtualParameters.GetSourceLibraryName();
            // Passing false disallows library sync for the library name and the model names.
            AddVirtualParameter(parametersProvider, "Library Name", librarySourceName, false);
            // The table name is added only for database-library sources.
            if (FileExtensionsHelper.IsDbLibraryFile(librarySourceName))
            {                
                AddVirtualParameter(parametersProvider, "Database Table Name", virtualParameters.GetDatabaseTableName(), false);
            }

            AddVirtualParameter(parametersProvider, "Component Kind", RT_Workspace.Consts.cComponentKinds[virtualParameters.GetComponentKind()]);

            // Add all the model names
            var modelTypesProvider = IoCProvider.Resolve<IModelTypesProvider>();

            var schematic = part.SchData;
            foreach (var (modelType, displayName) in modelTypesProvider.GetModelTypes())
            {
                var implementation = SchematicUtils.GetCurrentImplementation(schematic, modelType);
                var value = implementation?.GetModelName() ?? string.Empty;

                // Every model type gets an entry even when no implementation exists, in which case
                // the value is empty.
                AddVirtualParameter(parametersProvider, displayName, value, false);
            }

            if (schematicFeatures.ComponentClassesAndEnhancementParameterSet())
            {
                // Get the parameters from Parameter Set directly connected to the blanket of the part, but only if the feature allows that
                foreach (var parameter in GetParametersFromParameterSetsConnectedToPartBlankets(part, hierarchyPath, project))
                {
                    var parameterName = parameter.Name;

                    // New Directives should not be in hierarchy
                    if (ParameterUtils.IsDirectiveParameterName(parameterName))
                    {
                        continue;
                    }

                    parametersProvider.TryAdd(parameterName, new ParameterInfo(parameter, isVirtual: false));
                }
            }

            return parametersProvider;
        }

        /// <summary>
        /// Lazy sequence that first yields parameter sets attached to the part's blankets and then
        /// those from parent sheet symbols along hierarchyPath. Because callers use TryAdd, the
        /// earlier source wins on duplicate names.
        /// </summary>
        public static IEnumerable<Parameter> GetParametersFromParameterSetsConnectedToPartBlankets(Part part, HierarchyPath hierarchyPath, ProjectData project)
        {
            var schematic = part.GetSchematic(project);

            // Besides the parameters from the current part, we need to add also the parameters from <see cref="ParameterSet"/> blanket is connected to
            foreach (var blanketId in part.GetBlanketsIds())
            {
                // Blanket ids that do not resolve in the schematic are skipped silently.
                if (schematic.GetObject<Blanket>(blanketId) is { } blanket)
                {
                    foreach (var directiveObjectId in blanket.GetDirectiveObjectsIds())
                    {
                        if (schematic.GetObject(directiveObjectId) is ParameterSet parameterSet)
                        {
                            foreach (var parameter in parameterSet.Parameters)
                            {
                                yield return parameter;
                            }
                        }
                    }
                }
            }

            foreach (var parameterSetInfo in HierarchyUtils.GetDirectiveObjectsFromParentSheetSymbols<ParameterSet>(hierarchyPath, project.Schematics))
            {
                foreach (var parameter in ((ParameterSet)(object)parameterSetInfo.Value).Parameters)
                {
                    yield return parameter;
                }
            }
        }

        /// <summary>
        /// Adds virtual parameters to <see cref="ParametersProvider.Map"/>.
        /// </summary>
        private static void AddVirtualParameter(ParametersProvider parametersProvider, string virtualParameterName, string virtualParameterValue, bool allowLibSync = true)
        {
            // An existing entry keeps its value and only gains the virtual flag, so a real
            // parameter takes precedence over the derived value.
            if (!parametersProvider.Map.TryGetValue(virtualParameterName, out var virtualParameter))
            {
                virtualParameter = new ParameterInfo(virtualParameterName, string.Empty, virtualParameterValue, string.Empty, string.Empty, false, true, allowLibSync, true);
                parametersProvider.AddOrUpdate(virtualParameterName, virtualParameter);
            }
            else
            {
                // We need to set IsVirtual to true because we need the *virtual* part, not the real one
                // we need this info to generate the correct NLIST data
                virtualParameter.SetIsVirtual(true);
            }
        }
    }
}
