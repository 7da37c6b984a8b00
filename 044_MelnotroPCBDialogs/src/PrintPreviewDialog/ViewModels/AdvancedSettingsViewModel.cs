/*
 * Carries out the color actions requested on the advanced settings tab. It listens on the factory
 * messenger for three requests: reset to default, save as default and retrieve layer colors. Each
 * request is passed to the PCB repository. After a reset or a retrieval it sends a
 * PreviewSettingsChangedNotificationMessage so the preview can refresh. Its registrations are
 * added after the base class's and removed before them, so the two sets nest.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// The view model for the advanced settings tab.
    /// </summary>
    public class AdvancedSettingsViewModel : BaseSettingsViewModel<AdvancedSettings>
    {
        /// <summary>
        /// Create a new instance of this <see cref="AdvancedSettingsViewModel"/>
        /// </summary>
        /// <param name="model"></param>
        public AdvancedSettingsViewModel(AdvancedSettings model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory) 
            : base(model, repository, factory)
        {
        }

        /// <summary>
        /// This is the result of an as-cast, so it is null when the injected repository is not an
        /// IPCBPrintPreviewRepository. That is why the handlers below call it with the
        /// null-conditional operator.
        /// </summary>
        public IPCBPrintPreviewRepository Repository => base.Repository as IPCBPrintPreviewRepository;

        protected override void SubscribeMessenger()
        {
            base.SubscribeMessenger();

            // The three requests are sent by ColorSettingsViewModel's commands, which run only
            // after the user's confirmation where one is asked.
            Factory.Messenger.Register<AdvancedSettingsResetToDefaultMessage>(this, OnResetToDefaultMessage);
            Factory.Messenger.Register<AdvancedSettingsSaveAsDefaultMessage>(this, OnSaveAsDefaultMessage);
            Factory.Messenger.Register<AdvancedSettingsRetrieveLayerColorsMessage>(this, OnRetrieveLayerColors);
        }

        protected override void UnsubscribeMessenger()
        {
            // Every handler registered in SubscribeMessenger is unregistered here. A new message
            // type must be added to both places.
            Factory.Messenger.Unregister<AdvancedSettingsResetToDefaultMessage>(this, OnResetToDefaultMessage);
            Factory.Messenger.Unregister<AdvancedSettingsSaveAsDefaultMessage>(this, OnSaveAsDefaultMessage);
            Factory.Messenger.Unregister<AdvancedSettingsRetrieveLayerColorsMessage>(this, OnRetrieveLayerColors);

            base.UnsubscribeMessenger();
        }

        private void OnRetrieveLayerColors(AdvancedSettingsRetrieveLayerColorsMessage message)
        {
            // When Repository is null the retrieval is skipped, but the change notification below
            // is still sent.
            Repository?.RetrieveLayerColorsFromPcb();

            Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
        }

        private void OnResetToDefaultMessage(AdvancedSettingsResetToDefaultMessage message)
        {
            // A null Repository skips the reset, and the preview is still notified.
            Repository?.ResetAdvancedSettingsToDefault();

            Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
        }

        private void OnSaveAsDefaultMessage(AdvancedSettingsSaveAsDefaultMessage message)
        {
            // Unlike the other two handlers, this one sends no
            // PreviewSettingsChangedNotificationMessage, so the preview is not asked to refresh
            // after saving.
            Repository?.SaveAdvancedSettingsAsDefault();
        }
    }
}
