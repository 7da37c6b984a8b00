using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// The view model that drives the advanced page options for the preview.
    /// </summary>
    public class AdvancedPageOptionsSettingsViewModel : BaseSettingsBlockViewModel<AdvancedPageOptionsSettings>
    {
        /// <summary>
        /// Create a new instance of this <see cref="AdvancedPageOptionsSettingsViewModel"/>
        /// </summary>
        public AdvancedPageOptionsSettingsViewModel(AdvancedPageOptionsSettings model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
            : base(model, repository, factory)
        {
        }

        /// <summary>
        /// Null when the injected repository is not an IPCBPrintPreviewRepository, and the setter
        /// below uses it without a check.
        /// </summary>
        public IPCBPrintPreviewRepository Repository => base.Repository as IPCBPrintPreviewRepository;

        /// <summary>
        /// Exposes the <see cref="AdvancedPageOptionsSettings.PrintKeepoutObjects"/> option
        /// </summary>
        public bool PrintKeepoutObjects
        {
            get => Model.PrintKeepoutObjects;
            set
            {
                // The preview is notified only when SetAndRun reports the value as changed.
                if (this.SetAndRun(model => model.PrintKeepoutObjects, value, Repository.SetPrintKeepoutObjects, nameof(PrintKeepoutObjects)))
                {
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
                }
            }
        }

        public override bool IsValid => true;
    }
}
