using GalaSoft.MvvmLight.Messaging;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Models;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Factories
{
    /// <summary>
    /// Builds the view models of the shared print settings; the PCB and schematic factories
    /// override it for their own sections and blocks. One messenger serves every view model built
    /// by the same factory.
    /// </summary>
    public class PrintPreviewViewModelFactory : IPrintPreviewViewModelFactory
    {
        public IMessenger Messenger { get; } = new Messenger();

        /// <summary>
        /// Returns null for a section this factory does not know.
        /// </summary>
        public virtual IConfigurableSectionViewModel Construct(IConfigurableSection model, IPrintSettingsRepository repository)
        {
            if (model is GeneralSettings generalSettings)
            {
                return new GeneralSettingsViewModel(generalSettings, repository, this);
            }

            return null;
        }

        /// <summary>
        /// Returns null for a block this factory does not know.
        /// </summary>
        public virtual IConfigurableSectionBlockViewModel Construct(IConfigurableSectionBlock model, IPrintSettingsRepository repository)
        {
            if (model is AreaToPrintSettings areaToPrintSettings)
            {
                return new AreaToPrintSettingsViewModel(areaToPrintSettings, repository, this);
            }

            return null;
        }
    }
}
