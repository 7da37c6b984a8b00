/*
 * Reads three schematic feature flags from the global product features. If the features object or
 * its schematic section is null, each flag reads as false.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers
{
    public static class SchFeaturesHelper
    {
        public static bool IsAutomaticCrossReferencesEnabled() =>
            EDP.GlobalVars.ProductFeatures?.GetSchematicFeatures()?.UseAutomaticCrossReferences() ?? false;

        public static bool ShowRecursiveParametersInIPP() =>
            EDP.GlobalVars.ProductFeatures?.GetSchematicFeatures()?.ShowRecursiveParametersInIPP() ?? false;

        public static bool ForceLoadDynamicParametersInIPP() =>
            EDP.GlobalVars.ProductFeatures?.GetSchematicFeatures()?.ForceLoadDynamicParametersInIPP() ?? false;
    }
}
