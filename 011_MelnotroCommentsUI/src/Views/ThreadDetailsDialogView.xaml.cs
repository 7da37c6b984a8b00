/*
 * Builds the thread details dialog. ContentGrid is a XAML-named element, so InitializeComponent
 * runs before the grid is passed to Initialize.
 */
using System.Windows.Controls;
using Melnotro.Comments.UI.ViewModels;

namespace Melnotro.Comments.UI.Views
{
    /// <summary>
    /// Interaction logic for ThreadDetailsDialogView.xaml
    /// </summary>
    public partial class ThreadDetailsDialogView : DialogView
    {
        public ThreadDetailsDialogView(ThreadDetailsDialogViewModel viewModel)
        {
            this.InitializeComponent();
            this.ViewModel = viewModel;
            this.Initialize(this.ContentGrid);
        }
    }
}
