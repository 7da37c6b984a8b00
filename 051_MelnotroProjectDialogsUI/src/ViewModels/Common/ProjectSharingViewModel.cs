/*
 * Drives a share-by-user field: typing into SearchText searches users on the server, fills
 * SuggestionItems and opens or closes the suggestion popup. Picking a suggestion stores it as
 * SelectedUserItem and copies its display text into SearchText. SelectedEmailAdress then yields
 * the picked user's email while the text still matches that user, or otherwise tries to read the
 * typed text itself as an email address; IsValid is true whenever that gives an address.
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.Controls.Wpf;
using System.Net.Mail;
using System.Windows.Input;
using System.Collections.Generic;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
    public class ProjectSharingViewModel : NotifyPropertyChangedBase
    {
        private readonly IShareManagerProvider shareManagerProvider;
        private readonly IActiveConnectionProvider activeConnectionProvider;
        private readonly ISessionProvider sessionProvider;
        private UserViewModel selectedUserItem;
        private UserViewModel selectedSuggestionsItem;
        private readonly List<UserViewModel> allUserSuggesstions = new List<UserViewModel>();
        public ObservableCollectionEx<UserViewModel> SuggestionItems { get; } = new ObservableCollectionEx<UserViewModel>();

        public ProjectSharingViewModel(IActiveConnectionProvider activeConnectionProvider, ISessionProvider sessionProvider, IShareManagerProvider shareManagerProvider)
        {
            this.activeConnectionProvider = activeConnectionProvider;
            this.sessionProvider = sessionProvider;
            this.shareManagerProvider = shareManagerProvider;
        }

        private string searchText;

        public string SearchText
        {
            get { return searchText; }
            // Assignments hand UpdateSuggestions to SetAndRunTask, the same path for typed text
            // and for a picked suggestion.
            set { SetAndRunTask(ref searchText, value, UpdateSuggestions); }
        }

        public MailAddress SelectedEmailAdress()
        {
            // Example: right after picking a user, SearchText equals that user's FullNameAndEmail,
            // so the user's Email is used; once the text is edited it no longer matches and the
            // raw text is parsed instead.
            if (!String.IsNullOrEmpty(SearchText) && SelectedUserItem != null && SelectedUserItem.FullNameAndEmail == SearchText)
                return SafeCreateEmail(SelectedUserItem.Email);
            return SafeCreateEmail(SearchText);
        }

        public UserViewModel SelectedUserItem
        {
            get { return selectedUserItem; }
            set { Set(ref selectedUserItem, value); }
        }

        private bool isSuggestionsPopupOpen;
        public bool IsSuggestionsPopupOpen
        {
            get { return isSuggestionsPopupOpen; }
            set { Set(ref isSuggestionsPopupOpen, value); }
        }

        private bool areSuggestionsLoading;
        public bool AreSuggestionsLoading
        {
            get { return areSuggestionsLoading; }
            set { Set(ref areSuggestionsLoading, value); }
        }

        public UserViewModel SelectedSuggestionsItem
        {
            get { return selectedSuggestionsItem; }
            set { Set(ref selectedSuggestionsItem, value); }
        }


        private ICommand selectSuggestionCommand;

        public ICommand SelectSuggestionCommand
            => selectSuggestionCommand ?? (selectSuggestionCommand = new SimpleCommand(OnSelectSuggestionCommand));

        private CancellationTokenSource cancellationSource;
        private async Task UpdateSuggestions()
        {
            // The new source is created and the previous one cancelled before any await, so a
            // later call supersedes an earlier search; the token is not passed to the search and
            // serves only as this flag.
            var localCancellationSource = new CancellationTokenSource();
            cancellationSource?.Cancel();
            cancellationSource = localCancellationSource;
            SuggestionItems.Clear();
            if (!String.IsNullOrEmpty(SearchText))
            {
                AreSuggestionsLoading = true;
                IsSuggestionsPopupOpen = true;
                try
                {
                    // ConfigureAwait(true) resumes on the captured context, so SuggestionItems and
                    // the flags are updated there.
                    var users = await shareManagerProvider.SearchUsersAsync(SearchText).ConfigureAwait(true);
                    if (localCancellationSource.IsCancellationRequested)
                        return;
                    SuggestionItems.AddRangeSuppressChangeEvents(users.Select(user => new UserViewModel(user)));
                }
                catch (Exception)
                {
                }
                // Reached after success or after a swallowed search error; the popup stays open
                // only if suggestions were added.
                AreSuggestionsLoading = false;
                IsSuggestionsPopupOpen = SuggestionItems.Any();
            } else
            {
                IsSuggestionsPopupOpen = false;
            }
        }

        private void OnSelectSuggestionCommand()
        {
            if (SelectedSuggestionsItem != null)
            {
                SelectedUserItem = SelectedSuggestionsItem;
                // Goes through the SearchText setter, so the same suggestion update logic runs for
                // the picked user's display text.
                SearchText = SelectedUserItem.FullNameAndEmail;
            }
        }

        private MailAddress SafeCreateEmail(string address)
        {
            try
            {
                return new MailAddress(address);
            }
            catch
            {
                // Null, empty or malformed text gives null rather than an exception, since
                // MailAddress throws for each of these.
                return null;
            }
        }

        public bool IsValid()
        {
            return SelectedEmailAdress()!=null;
        }
    }
}
