using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Controls.Wpf;

namespace Melnotro.Comments.UI.ViewModels
{
    /// <summary>
    /// Holds the new, unsaved thread while its first comment is written, and posts it.
    /// </summary>
    public class CreateThreadDialogViewModel : DialogViewModelBase
    {
        private readonly IComponentContext container;
        private readonly ICommentServiceInternal commentServiceInternal;
        private ICommand postCommand;

        public CreateThreadDialogViewModel(IComponentContext container, ICommentServiceInternal commentServiceInternal)
        {
            this.container = container;
            this.commentServiceInternal = commentServiceInternal;
        }

        /// <summary>
        /// The view hands the written text as the parameter; a thread is posted once.
        /// </summary>
        public ICommand PostCommand => postCommand ?? (postCommand = new AsyncCommand<string>(Post, text => SelectedThread?.IsNew == true, allowConcurrentExecutions: false));

        public void Initialize(CommentThread commentThread)
        {
            SelectedThread = ThreadDetailsDialogViewModel.CreateThreadViewModel(container, commentServiceInternal, commentThread);
        }

        /// <summary>
        /// Posts the placed thread with the text as its first comment; the dialog then shows the
        /// posted thread, which the provider holds in place of the placed one.
        /// </summary>
        public async Task Post(string text)
        {
            var thread = SelectedThread.GetData();
            thread.Text = text;
            var posted = await SelectedThread.ProjectCommentService.CreateCommentThreadAsync(thread);
            if(posted != null)
            {
                Initialize(posted);
            }
        }
    }
}
