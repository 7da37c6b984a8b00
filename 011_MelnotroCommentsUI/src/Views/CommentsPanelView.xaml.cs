/*
 * Uses the panel view model as both its DataContext and its ViewModel property, and passes thread
 * selection requests on to it.
 */
using System.Windows.Controls;
using Melnotro.Comments.UI.ViewModels;

namespace Melnotro.Comments.UI.Views
{
    public partial class CommentsPanelView : UserControl
    {
        public CommentsPanelView(CommentsPanelViewModel viewModel)
        {
            this.InitializeComponent();
            this.ViewModel = viewModel;
            this.DataContext = viewModel;
        }

        public CommentsPanelViewModel ViewModel { get; }

        public void SelectThread(string threadId)
        {
            ViewModel.SelectThread(threadId);
        }
    }
}
