using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// The view model for the pages settings.
    /// </summary>
    public class PagesSettingsViewModel : BaseSettingsViewModel<PagesSettings>
    {
        /// <summary>
        /// Create a new instance of this <see cref="PagesSettingsViewModel"/>
        /// </summary>
        public PagesSettingsViewModel(PagesSettings model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
            : base(model, repository, factory)
        {
        }
    }
}
