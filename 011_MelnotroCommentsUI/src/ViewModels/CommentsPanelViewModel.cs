/*
 * Keeps the panel's thread list in step with the current project. Every CurrentProjectChanged
 * event reloads the list from that project's provider, ordered by creation time. The selection is
 * mirrored into each thread's IsSelected flag, and the update timer is forwarded to every listed
 * thread.
 */
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Events;
using Melnotro.Comments.Helpers;
using Melnotro.Comments.UI.Models;
using Melnotro.Controls.Wpf;

namespace Melnotro.Comments.UI.ViewModels
{
    /// <summary>
    /// The threads of the current project, listed in the comments panel.
    /// </summary>
    public class CommentsPanelViewModel : NotifyPropertyChangedBase
    {
        private readonly IComponentContext container;
        private readonly ICommentServiceInternal commentServiceInternal;
        private CommentThreadViewModel selectedThread;

        public CommentsPanelViewModel(IComponentContext container, ICommentServiceInternal commentServiceInternal)
        {
            this.container = container;
            this.commentServiceInternal = commentServiceInternal;
            // The reload task is not awaited; each project change starts its own load.
            this.commentServiceInternal.CurrentProjectChanged += (s, e) => _ = LoadThreads();
        }

        public ObservableCollectionEx<CommentThreadViewModel> Threads { get; } = new ObservableCollectionEx<CommentThreadViewModel>();

        public CommentThreadViewModel SelectedThread
        {
            get => selectedThread;
            set
            {
                // Set returns false for an unchanged value, so the flags are only touched on a
                // change; a thread that is not listed leaves every flag false.
                if(Set(ref selectedThread, value))
                {
                    foreach(var thread in Threads)
                    {
                        thread.IsSelected = thread == value;
                    }
                }
            }
        }

        /// <summary>
        /// An id that is not listed clears the selection.
        /// </summary>
        public void SelectThread(string threadId)
        {
            SelectedThread = Threads.FirstOrDefault(t => CommonHelper.SameText(t.ThreadID, threadId));
        }

        public void OnUpdateTimerElapsed()
        {
            foreach(var thread in Threads)
            {
                thread.OnUpdateTimerElapsed();
            }
        }

        /// <summary>
        /// With no current project, or none with a provider, the list is empty.
        /// </summary>
        public async Task LoadThreads()
        {
            // The list and selection are cleared first, so the panel shows no threads while the
            // provider loads.
            Threads.Clear();
            SelectedThread = null;

            var project = commentServiceInternal.CurrentProject;
            var provider = project == null ? null : commentServiceInternal.GetProvider(project);
            if(provider == null)
            {
                return;
            }

            // Threads are listed oldest first. Each is wrapped by the thread details dialog's
            // factory, so the panel and the dialog build thread view models the same way.
            var threads = await provider.GetCommentThreads();
            foreach(var thread in threads.OrderBy(t => t.CreatedAt))
            {
                Threads.Add(ThreadDetailsDialogViewModel.CreateThreadViewModel(container, commentServiceInternal, thread));
            }
        }
    }
}
