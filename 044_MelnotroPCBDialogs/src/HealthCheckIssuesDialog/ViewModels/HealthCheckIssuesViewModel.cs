/*
 * Exposes a repository's health-check issues and command labels to a WPF dialog and turns its
 * three buttons into commands. All data is read from the repository once, in the constructor, so
 * later repository changes are not seen and property setters never write back. Each command first
 * raises an event, which the view uses to end the dialog, and then hands the work to the
 * repository. The open-health-check command reuses the additional-command event.
 */
using System;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.Models;
using Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.Repositories;

namespace Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.ViewModels
{
    public class HealthCheckIssuesViewModel : NotifyPropertyChangedBase
    {
        private readonly IHealthCheckIssuesRepository repository;

        private ObservableCollectionEx<HealthCheckIssueCategoryModel> items;

        private string issuesDescription;

        private string issuesNote;

        private string mainCommandName;

        private bool isAdditionalCommandAvailable;

        private string additionalCommandName;

        private ICommand mainCommand;

        private ICommand additionalCommand;

        private ICommand openHealthCheckCommand;

        public HealthCheckIssuesViewModel(IHealthCheckIssuesRepository repository)
        {
            this.repository = repository;
            Initialize();
        }

        /// <summary>
        /// Fills the backing fields directly rather than through the setters, so no change
        /// notifications are raised during construction.
        /// </summary>
        private void Initialize()
        {
            items = new ObservableCollectionEx<HealthCheckIssueCategoryModel>();
            items.AddRange(repository.GetIssues());
            issuesDescription = repository.GetIssuesDescription();
            issuesNote = repository.GetIssuesNote();
            mainCommandName = repository.GetMainCommandName();
            additionalCommandName = repository.GetAdditionalCommandName();
            isAdditionalCommandAvailable = repository.GetIsAdditionalCommandAvailable();
        }

        public event EventHandler MainCommandExecuted;

        public event EventHandler AdditionalCommandExecuted;

        public ObservableCollectionEx<HealthCheckIssueCategoryModel> Items
        {
            get { return items; }
            set { items = value; }
        }

        public string IssuesDescription
        {
            get { return issuesDescription; }
            set { Set(ref issuesDescription, value); }
        }

        public string IssuesNote
        {
            get { return issuesNote; }
            set
            {
                Set(ref issuesNote, value);
                // HasIssuesNotes is computed from IssuesNote and has no setter of its own, so its
                // change must be announced here for bindings to update.
                OnPropertyChanged(nameof(HasIssuesNotes));
            }
        }

        public bool HasIssuesNotes
        {
            // True for any note that is neither null nor empty, so a repository returning null for
            // the note makes this false.
            get { return !string.IsNullOrEmpty(IssuesNote); }
        }

        public string MainCommandName
        {
            get { return mainCommandName; }
            set { Set(ref mainCommandName, value); }
        }

        public bool IsAdditionalCommandAvailable
        {
            get { return isAdditionalCommandAvailable; }
            set { Set(ref isAdditionalCommandAvailable, value); }
        }

        public string AdditionalCommandName
        {
            get { return additionalCommandName; }
            set { Set(ref additionalCommandName, value); }
        }

        public ICommand MainCommand
        {
            // Created on first access and cached, so every binding gets the same command instance.
            get { return mainCommand ?? (mainCommand = new SimpleCommand(RunMainCommand)); }
        }

        public ICommand AdditionalCommand
        {
            get { return additionalCommand ?? (additionalCommand = new SimpleCommand(RunAdditionalCommand)); }
        }

        public ICommand OpenHealthCheckCommand
        {
            get { return openHealthCheckCommand ?? (openHealthCheckCommand = new SimpleCommand(RunOpenHealthCheckCommand)); }
        }

        private void RunMainCommand()
        {
            // The event is raised before the repository runs the command, so the view's handler
            // has already set the dialog result when the command starts.
            OnMainCommandExecuted();
            repository.RunMainCommand();
        }

        private void RunAdditionalCommand()
        {
            OnAdditionalCommandExecuted();
            repository.RunAdditionalCommand();
        }

        private void RunOpenHealthCheckCommand()
        {
            // Raises the additional-command event rather than an event of its own, so a listening
            // view closes just as it does for the additional command.
            OnAdditionalCommandExecuted();
            repository.RunOpenHealthCheckCommand();
        }

        protected virtual void OnMainCommandExecuted()
        {
            MainCommandExecuted?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnAdditionalCommandExecuted()
        {
            AdditionalCommandExecuted?.Invoke(this, EventArgs.Empty);
        }
    }
}
