using System.Windows.Threading;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.UI.Models;
using Melnotro.Controls.Wpf;

namespace Melnotro.Comments.UI.ViewModels
{
    /// <summary>
    /// Shared part of the popup view models: the thread they show, kept locked while shown.
    /// </summary>
    public abstract class DialogViewModelBase : NotifyPropertyChangedBase
    {
        private CommentThreadViewModel selectedThread;

        public CommentThreadViewModel SelectedThread
        {
            get => selectedThread;
            protected set => Set(ref selectedThread, value);
        }

        public string SelectedThreadID => SelectedThread?.ThreadID;

        public void UpdateUI()
        {
            RaisePropertyChanged(nameof(SelectedThread));
        }

        /// <summary>
        /// Unlocks the shown thread on the dialog's dispatcher.
        /// </summary>
        public void ReleaseCommentThread(Dispatcher dispatcher)
        {
            var thread = SelectedThread?.GetData();
            if(thread != null)
            {
                dispatcher.Invoke(() => thread.IsLockedByActiveDialog = false);
            }
        }
    }
}
