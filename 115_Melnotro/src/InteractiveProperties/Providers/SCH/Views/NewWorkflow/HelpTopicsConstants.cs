/*
 * Holds help topic identifiers for two schematic views as compile-time string constants.
 */
namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow;

public static class HelpTopicsConstants
{
    public const string SchematicBlock = "SchSchematicBlock";
    public const string ReuseSheetSymbol = "SchReuseSheetSymbol";
}
