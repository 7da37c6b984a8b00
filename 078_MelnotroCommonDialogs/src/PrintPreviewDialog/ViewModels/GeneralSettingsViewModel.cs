/*
 * View model for the general section that reacts to printer messages. It makes the given printer
 * the default, and after a confirmed printer settings dialog it applies the settings, refreshes
 * every block and announces that the previews changed. Subscription happens from the base
 * constructor and is undone on Dispose.
 */
using System.Drawing.Printing;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Models;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// Represents model for general print preview dialog settings.
    /// </summary>
    public sealed class GeneralSettingsViewModel : BaseSettingsViewModel<GeneralSettings>
    {
        /// <inheritdoc />
        public GeneralSettingsViewModel(GeneralSettings settings, IPrintSettingsRepository repository, 
            IPrintPreviewViewModelFactory factory)
            : base(settings, repository, factory)
        {
        }

        /// <inheritdoc />
        protected override void SubscribeMessenger()
        {
            base.SubscribeMessenger();

            Factory.Messenger.Register<SetPrinterAsDefaultMessage>(this, OnSetPrinterAsDefaultMessage);
            Factory.Messenger.Register<PrinterSettingsChangedMessage>(this, OnPrinterSettingsChangedMessage);
        }

        /// <inheritdoc />
        protected override void UnsubscribeMessenger()
        {
            // Unregistering with the same handler methods used in Register removes exactly these
            // subscriptions, and the base is unsubscribed last, reversing the subscribe order.
            Factory.Messenger.Unregister<SetPrinterAsDefaultMessage>(this, OnSetPrinterAsDefaultMessage);
            Factory.Messenger.Unregister<PrinterSettingsChangedMessage>(this, OnPrinterSettingsChangedMessage);

            base.UnsubscribeMessenger();
        }

        private void OnPrinterSettingsChangedMessage(PrinterSettingsChangedMessage message)
        {
            // Run printer settings dialog.
            if (!Repository.ShowPrinterSettings(message.Printer))
                return;

            // Runs only when the dialog returned true. Initialize comes before Invalidate, so any
            // state a block rebuilds in Initialize is in place when Invalidate raises its change
            // notifications; for the area block this is a change for all properties.
            Repository.ApplyPrinterSettings(message.Printer);
            foreach (var block in SettingsBlocks)
            {
                block.Initialize();
                block.Invalidate();
            }

            Factory.Messenger.Send(new PreviewsCollectionChangedNotificationMessage(this));
        }

        private void OnSetPrinterAsDefaultMessage(SetPrinterAsDefaultMessage message)
        {
            Repository.SetPrinterAsDefault(message.Printer);
        }
    }
}
