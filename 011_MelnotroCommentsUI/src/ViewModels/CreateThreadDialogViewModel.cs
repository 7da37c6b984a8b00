using Autofac;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;

namespace Melnotro.Comments.UI.ViewModels
{
    /// <summary>
    /// Holds the new, unsaved thread while its first comment is written.
    /// </summary>
    public class CreateThreadDialogViewModel : DialogViewModelBase
    {
        private readonly IComponentContext container;
        private readonly ICommentServiceInternal commentServiceInternal;

        public CreateThreadDialogViewModel(IComponentContext container, ICommentServiceInternal commentServiceInternal)
        {
            this.container = container;
            this.commentServiceInternal = commentServiceInternal;
        }

        public void Initialize(CommentThread commentThread)
        {
            SelectedThread = ThreadDetailsDialogViewModel.CreateThreadViewModel(container, commentServiceInternal, commentThread);
        }
    }
}
