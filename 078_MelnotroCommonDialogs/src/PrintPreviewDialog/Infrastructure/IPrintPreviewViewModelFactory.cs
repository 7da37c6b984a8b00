using GalaSoft.MvvmLight.Messaging;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// Builds the view models of print settings sections and blocks, and carries the messenger
    /// they talk through.
    /// </summary>
    public interface IPrintPreviewViewModelFactory
    {
        IMessenger Messenger { get; }

        IConfigurableSectionViewModel Construct(IConfigurableSection model, IPrintSettingsRepository repository);

        IConfigurableSectionBlockViewModel Construct(IConfigurableSectionBlock model, IPrintSettingsRepository repository);
    }
}
