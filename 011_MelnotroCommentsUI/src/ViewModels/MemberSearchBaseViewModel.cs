using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melnotro.Comments.UI.Models;
using Melnotro.Controls.Wpf;

namespace Melnotro.Comments.UI.ViewModels
{
    /// <summary>
    /// Shared search of the mention and assignee pickers: a search runs for the current SearchText
    /// and fills SuggestedMembers, unless the text changed while it ran.
    /// </summary>
    public abstract class MemberSearchBaseViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Typing pauses this long before a search starts, so one search runs per pause.
        /// </summary>
        private static readonly TimeSpan KeyboardDelay = TimeSpan.FromMilliseconds(300);

        private string searchText;

        public ObservableCollectionEx<MentionMemberViewModel> SuggestedMembers { get; } = new ObservableCollectionEx<MentionMemberViewModel>();

        public string SearchText
        {
            get => searchText;
            set => Set(ref searchText, value);
        }

        internal virtual void Reset()
        {
            SearchText = null;
            SuggestedMembers.Clear();
        }

        protected abstract Task SearchUsers(bool useKeyboardDelay = true);

        protected async Task InvokeMemberSearch(Func<Task<List<MentionMemberViewModel>>> search, bool useKeyboardDelay)
        {
            var text = SearchText;
            if(useKeyboardDelay)
            {
                await Task.Delay(KeyboardDelay);
                if(!string.Equals(text, SearchText))
                {
                    return;
                }
            }

            var members = await search();
            if(!string.Equals(text, SearchText))
            {
                return;
            }

            SuggestedMembers.Clear();
            foreach(var member in members)
            {
                SuggestedMembers.Add(member);
            }
        }

        protected void SetAndRunTask<T>(ref T field, T value, Func<Task> task, string propertyName)
        {
            if(Set(ref field, value, propertyName))
            {
                _ = task();
            }
        }
    }
}
