using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.Common.Dialogs.FabricationDialog.Infrastructure
{
    /// <summary>
    /// Builds the view models of the fabrication settings sections and blocks.
    /// </summary>
    public interface IGerberSettingsViewModelFactory
    {
        IConfigurableSectionViewModel Construct(IConfigurableSection model, IGerberSettingsRepositoryBase repository);

        IConfigurableSectionBlockViewModel Construct(IConfigurableSectionBlock model, IGerberSettingsRepositoryBase repository);
    }
}
