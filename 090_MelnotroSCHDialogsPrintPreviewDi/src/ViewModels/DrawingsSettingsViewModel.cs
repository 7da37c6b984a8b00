using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.SCH.Dialogs.PrintPreviewDialog.Models;

namespace Melnotro.SCH.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// Represents the drawing elements section; its blocks are built through the factory.
    /// </summary>
    public class DrawingsSettingsViewModel : BaseSettingsViewModel<DrawingsSettings>
    {
        public DrawingsSettingsViewModel(DrawingsSettings model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
            : base(model, repository, factory)
        {
        }
    }
}
