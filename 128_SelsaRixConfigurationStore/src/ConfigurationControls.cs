/*
 * Numbers the settings controls that the model classes turn on or off through
 * ConfigurationControlVisibility attributes, each attribute pairing one member with a true or
 * false flag. SendDXFDrawingToCloud, SendStepModelToCloud and SendSTLModelToCloud get no flag on
 * the base ConfigurationModel.
 */
namespace SelsaRix.ConfigurationStore
{
    public enum ConfigurationControls
    {
        CloudConfiguration = 0,
        BOMtype = 1,
        SendImages = 2,
        BOMTemplate = 3,
        SendDrawingToCloud = 4,
        SendDXFDrawingToCloud = 5,
        Viewer3D = 6,
        DefaultCatalog = 7,
        GroupAllConfigurations = 8,
        IncludeWeldment = 9,
        SavePartOption = 10,
        UseCategories = 11,
        UseDefaultCatalogMapping = 12,
        SendStepModelToCloud = 13,
        PartNumberSelector = 14,
        IncludeLibRef = 15,
        IncluceImportExportButtons = 16,
        GeneratePartNumberForAssyStructure = 17,
        RecurseIntoAllSubAssemblies = 18,
        CreateNewPartNumbers = 19,
        SendSTLModelToCloud = 20
    }
}
