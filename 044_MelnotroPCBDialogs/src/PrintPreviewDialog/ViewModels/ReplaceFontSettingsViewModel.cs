/*
 * Backs the font replacement block. It has a master EnableFontReplacement switch and three font
 * roles: default, serif and sans serif. Each role has an on/off flag and a font name. Every setter
 * goes through SetAndRun with a callback that first writes the value to the PCB repository and
 * then sends a PreviewSettingsChangedNotificationMessage. This means the repository is always
 * updated before the preview is asked to refresh. Unlike the other settings blocks, the
 * notification is sent from inside the callback rather than depending on SetAndRun's return value.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// The view model that drives the font replacement settings for the preview.
    /// </summary>
    public class ReplaceFontSettingsViewModel : BaseSettingsBlockViewModel<ReplaceFontsSettings>
    {
        /// <summary>
        /// Create a new instance of this <see cref="ReplaceFontSettingsViewModel"/>
        /// </summary>
        public ReplaceFontSettingsViewModel(ReplaceFontsSettings model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
            : base(model, repository, factory)
        {
        }

        /// <summary>
        /// This is the result of an as-cast, so it is null when the injected repository is of
        /// another type.
        /// </summary>
        public IPCBPrintPreviewRepository Repository => base.Repository as IPCBPrintPreviewRepository;

        public bool EnableFontReplacement
        {
            get => Model.EnableFontReplacement;
            // The callback receives the new value as val. It writes val to the repository and then
            // notifies the preview. Both steps happen only if SetAndRun invokes the callback.
            set => this.SetAndRun(model => model.EnableFontReplacement, value, val =>
            {
                Repository.SetEnableFontReplacement(val);
                NotifyPreviewSettingsChanged();
            }, nameof(EnableFontReplacement));
        }

        public bool ReplaceDefaultFont
        {
            get => Model.ReplaceDefaultFont;
            set => this.SetAndRun(model => model.ReplaceDefaultFont, value, val =>
            {
                Repository.SetReplaceDefaultFont(val);
                NotifyPreviewSettingsChanged();
            }, nameof(ReplaceDefaultFont));
        }

        public string DefaultFont
        {
            get => Model.DefaultFont;
            // The font name goes to the repository exactly as given. A null or empty name is not
            // checked here.
            set => this.SetAndRun(model => model.DefaultFont, value, val =>
            {
                Repository.SetDefaultFont(val);
                NotifyPreviewSettingsChanged();
            }, nameof(DefaultFont));
        }

        public bool ReplaceSerifFont
        {
            get => Model.ReplaceSerifFont;
            set => this.SetAndRun(model => model.ReplaceSerifFont, value, val =>
            {
                Repository.SetReplaceSerifFont(val);
                NotifyPreviewSettingsChanged();
            }, nameof(ReplaceSerifFont));
        }

        public string SerifFont
        {
            get => Model.SerifFont;
            // This follows the same pattern as DefaultFont. The serif name is stored independently
            // of whether ReplaceSerifFont is on.
            set => this.SetAndRun(model => model.SerifFont, value, val =>
            {
                Repository.SetSerifFont(val);
                NotifyPreviewSettingsChanged();
            }, nameof(SerifFont));
        }

        public bool ReplaceSansSerifFont
        {
            get => Model.ReplaceSansSerifFont;
            set => this.SetAndRun(model => model.ReplaceSansSerifFont, value, val =>
            {
                Repository.SetReplaceSansSerifFont(val);
                NotifyPreviewSettingsChanged();
            }, nameof(ReplaceSansSerifFont));
        }

        public string SansSerifFont
        {
            get => Model.SansSerifFont;
            // This follows the same pattern as DefaultFont. The sans serif name is stored
            // independently of whether ReplaceSansSerifFont is on.
            set => this.SetAndRun(model => model.SansSerifFont, value, val =>
            {
                Repository.SetSansSerifFont(val);
                NotifyPreviewSettingsChanged();
            }, nameof(SansSerifFont));
        }

        /// <summary>
        /// No flag or font name is checked, so the block always reports itself valid.
        /// </summary>
        public override bool IsValid => true;

        /// <summary>
        /// Shared by all seven setter callbacks, so each accepted change sends exactly one preview
        /// refresh message.
        /// </summary>
        private void NotifyPreviewSettingsChanged()
        {
            Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
        }
    }
}
