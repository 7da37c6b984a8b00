using System;
using Autofac;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.UI.Models;

namespace Melnotro.Comments.UI.ViewModels
{
    /// <summary>
    /// Shows one thread with its comments, read from the provider of the thread's project.
    /// </summary>
    public class ThreadDetailsDialogViewModel : DialogViewModelBase
    {
        private readonly IComponentContext container;
        private readonly ICommentServiceInternal commentServiceInternal;

        public ThreadDetailsDialogViewModel(IComponentContext container, ICommentServiceInternal commentServiceInternal)
        {
            this.container = container;
            this.commentServiceInternal = commentServiceInternal;
        }

        /// <summary>
        /// A thread whose project has no provider leaves SelectedThread null.
        /// </summary>
        public void LoadThread(CommentThread commentThread)
        {
            SelectedThread = CreateThreadViewModel(container, commentServiceInternal, commentThread);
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
