/*
 * Loads the create-thread dialog's XAML, attaches its view model, then passes the content grid to
 * the DialogView base's Initialize.
 */
using Melnotro.Comments.UI.ViewModels;

namespace Melnotro.Comments.UI.Views
{
    public partial class CreateThreadDialogView : DialogView
    {
        public CreateThreadDialogView(CreateThreadDialogViewModel viewModel)
        {
            this.InitializeComponent();
            this.ViewModel = viewModel;
            this.Initialize(this.ContentGrid);
        }
    }
}
