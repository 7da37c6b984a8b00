/*
 * Builds the ordered list of compiler plugins for a project. Three plugins are always included,
 * and up to two more are appended, depending on product feature flags. The feature interface and
 * the global settings are resolved from the IoC provider once, in static fields.
 */
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Compilation.Compiler.Plugins;

namespace Melnotro.Sch.Compilation.Compiler
{
    internal static class CompilerPluginsFactory
    {
        /// <summary>
        /// Resolved when the class is first used, so every call reads its flags from the same
        /// instance.
        /// </summary>
        private static readonly RT_ProductFeatureInterfaces.ISchematicFeatures SchematicFeatures =
            Melnotro.Sch.Base.Utils.IoCProvider.Resolve<RT_ProductFeatureInterfaces.ISchematicFeatures>();
        private static readonly Base.Settings.IGlobalSettingsProvider GlobalSettingsProvider =
            Base.Utils.IoCProvider.Resolve<Base.Settings.IGlobalSettingsProvider>();

        public static IReadOnlyList<ICompilerPlugin> CreateCompilerPlugins(ProjectData originalProjectData)
        {
            // These three plugins always come first, in this order, and any feature-dependent
            // plugins follow them.
            List<ICompilerPlugin> compilerPlugins = new List<ICompilerPlugin>
            {
                new UniqueIdsRepairerPlugin(),
                new ProjectStructureChangesNotifierPlugin(),
                new OpenDocumentsViewUpdaterPlugin(GlobalSettingsProvider.GlobalSettings)
            };

            if (SchematicFeatures.UseAutomaticSheetNumbering())
            {
                // Receives the caller's original project data, so sheet numbering works against
                // it.
                compilerPlugins.Add(new SheetNumberingUpdaterPlugin(originalProjectData));
            }

            if (SchematicFeatures.UseAutomaticCrossReferences())
            {
                compilerPlugins.Add(new AutoCrossReferencesOptionUpdaterPlugin());
            }

            return compilerPlugins;
        }
    }
}
