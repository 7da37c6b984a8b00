using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.UI.Models;
using Melnotro.Controls.Wpf;

namespace Melnotro.Comments.UI.ViewModels
{
    /// <summary>
    /// Shows one thread with its comments, read from the provider of the thread's project, and
    /// sends its replies and resolve state to that provider.
    /// </summary>
    public class ThreadDetailsDialogViewModel : DialogViewModelBase
    {
        private readonly IComponentContext container;
        private readonly ICommentServiceInternal commentServiceInternal;
        private ICommand replyCommand;
        private ICommand resolveCommand;

        public ThreadDetailsDialogViewModel(IComponentContext container, ICommentServiceInternal commentServiceInternal)
        {
            this.container = container;
            this.commentServiceInternal = commentServiceInternal;
        }

        /// <summary>
        /// The view hands the reply's text as the parameter.
        /// </summary>
        public ICommand ReplyCommand => replyCommand ?? (replyCommand = new AsyncCommand<string>(Reply, text => SelectedThread?.CanReply == true, allowConcurrentExecutions: false));

        /// <summary>
        /// The view hands the wanted state, resolved or not, as the parameter.
        /// </summary>
        public ICommand ResolveCommand => resolveCommand ?? (resolveCommand = new AsyncCommand<bool>(Resolve));

        /// <summary>
        /// A thread whose project has no provider leaves SelectedThread null.
        /// </summary>
        public void LoadThread(CommentThread commentThread)
        {
            SelectedThread = CreateThreadViewModel(container, commentServiceInternal, commentThread);
        }

        /// <summary>
        /// The provider adds the posted reply to the thread, and the comments shown are rebuilt from it.
        /// </summary>
        public async Task Reply(string text)
        {
            var thread = SelectedThread.GetData();
            await SelectedThread.ProjectCommentService.CreateCommentAsync(thread.Guid, text, null);
            SelectedThread.Update(thread);
        }

        public async Task Resolve(bool resolved)
        {
            SelectedThread.IsResolved = resolved;
            await SelectedThread.ProjectCommentService.UpdateCommentThreadStatusAsync(SelectedThread.GetData());
        }

        public void OnUpdateTimerElapsed()
        {
            SelectedThread?.OnUpdateTimerElapsed();
        }

        internal static CommentThreadViewModel CreateThreadViewModel(IComponentContext container, ICommentServiceInternal commentServiceInternal, CommentThread commentThread)
        {
            var provider = commentServiceInternal.GetProvider(commentThread.EntityId);
            if(provider == null)
            {
                return null;
            }

            return container.Resolve<CommentThreadViewModel>(
                new NamedParameter("data", commentThread),
                new NamedParameter("documentInfo", (Tuple<string, int>)null),
                new NamedParameter("commentsProvider", provider));
        }
    }
}
