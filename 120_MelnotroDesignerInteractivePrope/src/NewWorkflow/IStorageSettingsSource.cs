using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow
{
    /// <summary>
    /// A view model whose view keeps its layout in the settings: it names the settings service and
    /// the section (the data object type's name) the view stores it under.
    /// </summary>
    public interface IStorageSettingsSource
    {
        void GetStorageSettings(out ISettingsService settingsService, out string dataObjectTypeName);
    }
}
