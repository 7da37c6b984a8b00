using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// The view model that drives the designator print settings for the preview.
    /// </summary>
    public class DesignatorPrintSettingsViewModel : BaseSettingsBlockViewModel<DesignatorPrintSettings>
    {
        /// <summary>
        /// Create a new instance of this <see cref="DesignatorPrintSettingsViewModel"/>
        /// </summary>
        public DesignatorPrintSettingsViewModel(DesignatorPrintSettings model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
            : base(model, repository, factory)
        {
        }

        /// <summary>
        /// Null when the injected repository is not an IPCBPrintPreviewRepository, and the setter
        /// below uses it without a check.
        /// </summary>
        public IPCBPrintPreviewRepository Repository => base.Repository as IPCBPrintPreviewRepository;

        /// <summary>
        /// Exposes the <see cref="DesignatorPrintSettings.PrintPhysicalDesignators"/> option
        /// </summary>
        public bool PrintPhysicalDesignators
        {
            get => Model.PrintPhysicalDesignators;
            set
            {
                // The preview is notified only when SetAndRun reports the value as changed.
                if (this.SetAndRun(model => model.PrintPhysicalDesignators, value, Repository.SetPrintPhysicalDesignators, nameof(PrintPhysicalDesignators)))
                {
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
                }
            }
        }

        public override bool IsValid => true;
    }
}
