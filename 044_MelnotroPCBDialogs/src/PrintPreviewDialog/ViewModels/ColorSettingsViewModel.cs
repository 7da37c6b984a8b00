/*
 * Backs the PCB color settings block with the net override color option and three commands. The
 * commands reset colors to defaults, retrieve layer colors from the PCB and save the current
 * colors as the default. None of the commands calls the repository itself. Each one sends a
 * message on the factory messenger, and AdvancedSettingsViewModel handles those messages. The two
 * commands that overwrite colors first ask the user to confirm. The option setter instead writes
 * through the repository directly and sends the preview-changed notification itself.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Messages;
using System.Windows.Input;
using Melnotro.PCB.Dialogs.Properties;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// The view model that drives the PCB specific color settings for the preview.
    /// </summary>
    public class ColorSettingsViewModel : BaseSettingsBlockViewModel<ColorSettings>
    {

        /// <summary>
        /// Each command is built on first access and then cached, so every binding reads the same
        /// instance.
        /// </summary>
        private ICommand resetToDefaultCommand;
        private ICommand retrieveLayerColorsFromPcbCommand;
        private ICommand saveAsDefaultCommand;

        /// <summary>
        /// Create a new instance of this <see cref="ColorSettingsViewModel"/>
        /// </summary>
        /// <param name="model"></param>
        public ColorSettingsViewModel(ColorSettings model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
            : base(model, repository, factory)
        { 
        }

        /// <summary>
        /// This is the result of an as-cast, so it is null when the injected repository is of
        /// another type.
        /// </summary>
        public IPCBPrintPreviewRepository Repository => base.Repository as IPCBPrintPreviewRepository;

        /// <summary>
        /// The command displayed on the UI to reset the currently set colors to their default
        /// </summary>
        public ICommand ResetToDefaultCommand => resetToDefaultCommand ?? (resetToDefaultCommand = new SimpleCommand(ResetToDefault));

        /// <summary>
        /// The command displayed on the UI to retrieve the layer colors from the currently set pcb.
        /// </summary>
        public ICommand RetrieveLayerColorsFromPcbCommand => retrieveLayerColorsFromPcbCommand ?? (retrieveLayerColorsFromPcbCommand = new SimpleCommand(RetrieveLayerColorsFromPcb));

        public ICommand SaveAsDefaultCommand => saveAsDefaultCommand ?? (saveAsDefaultCommand = new SimpleCommand(SaveAsDefault));

        /// <summary>
        /// Exposes the <see cref="ColorSettings.UseNetOverrideColor"/> option
        /// </summary>
        public bool UseNetOverrideColor
        {
            get => Model.UseNetOverrideColor;
            set
            {
                // SetAndRun receives the model property, the new value, the repository setter and
                // the property name. The preview is notified only when SetAndRun returns true.
                if (SetAndRun(model => model.UseNetOverrideColor, value, Repository.SetUseNetOverrideColor, nameof(UseNetOverrideColor)))
                {
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
                }
            }
        }

        /// <summary>
        /// The only option is a bool, so this block reports itself valid unconditionally.
        /// </summary>
        public override bool IsValid => true;


        /// <summary>
        /// Builds the prompt from the reset description, a line break and the shared override
        /// warning. It sends the reset message only if the user answers Yes to the No/Yes
        /// confirmation. AdvancedSettingsViewModel then performs the reset and notifies the
        /// preview.
        /// </summary>
        private void ResetToDefault()
        {
            var info = PCB.Dialogs.Properties.Resource.PrintPreviewDialog_Advanced_ColorSettings_ResetToDefault_Description;
            var notice = PCB.Dialogs.Properties.Resource.PrintPreviewDialog_Advanced_ColorSettings_Override_Description;
            if (MessageBox.ConfirmNoYes(info + Environment.NewLine + notice,Resource.PrintPreviewDialog_Advanced_ColorSettings_UpdateColors_Title))
            {
                Factory.Messenger.Send(new AdvancedSettingsResetToDefaultMessage(this));
            }
        }

        /// <summary>
        /// Follows the same confirm-then-send pattern as ResetToDefault, using the retrieve
        /// description. It is needed because retrieving layer colors from the PCB replaces the
        /// colors currently set.
        /// </summary>
        private void RetrieveLayerColorsFromPcb()
        {
            var info = PCB.Dialogs.Properties.Resource.PrintPreviewDialog_Advanced_ColorSettings_RetrieveFromPcb_Description;
            var notice = PCB.Dialogs.Properties.Resource.PrintPreviewDialog_Advanced_ColorSettings_Override_Description;
            if (MessageBox.ConfirmNoYes(info + Environment.NewLine + notice, Resource.PrintPreviewDialog_Advanced_ColorSettings_UpdateColors_Title))
            {
                Factory.Messenger.Send(new AdvancedSettingsRetrieveLayerColorsMessage(this));
            }
        }

        /// <summary>
        /// Saving asks for no confirmation, because it does not overwrite the colors on screen. It
        /// sends the save message and then shows an information box with the save description.
        /// </summary>
        private void SaveAsDefault()
        {
            Factory.Messenger.Send(new AdvancedSettingsSaveAsDefaultMessage(this));

            MessageBox.ShowInfo(Resource.PrintPreviewDialog_Advanced_ColorSettings_SaveAsDefault_Description, "Information");
        }
    }
}
