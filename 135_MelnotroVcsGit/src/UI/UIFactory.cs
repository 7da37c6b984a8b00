/*
 * Asks the user the Git provider's questions through the host's task dialogs, all captioned "Git"
 * through Ask, and creates progress dialogs. Answers are read by button position: the first button
 * given maps to CustomButton_1, the second to CustomButton_2 and so on, so reordering a button
 * list changes every result. Conflict questions either set each file's state or run the action the
 * caller supplied.
 */
using System;
using System.Collections.Generic;
using DXP;
using Melnotro.Vcs.Git.Contracts;
using Melnotro.Vcs.Git.Contracts.Interfaces;
using Melnotro.Vcs.Git.Contracts.Interfaces.Windows;
using Melnotro.Vcs.Git.UI.ViewModels;

namespace Melnotro.Vcs.Git.UI
{
    /// <summary>The Git provider's questions and messages, asked through the host's task dialogs.</summary>
    public class UIFactory : IUIFactory
    {
        private const string Caption = "Git";

        public IProgressDialog CreateProgressDialog() => new ProgressDialog();

        /// <summary>
        /// Warnings use the information icon and a single OK button, and the answer is ignored.
        /// </summary>
        public void ShowWarning(string message) => Ask(message, TaskDialogIcon.Information, "OK");

        /// <summary>
        /// A null caption falls back to "Git".
        /// </summary>
        public void ShowError(string message, string caption) => Utils.ShowError(message, caption ?? Caption);

        /// <summary>
        /// True only for Yes; No or any other answer gives false.
        /// </summary>
        public bool ConfirmYesNo(string message) => Ask(message, TaskDialogIcon.Question, "Yes", "No") == TaskDialogResult.CustomButton_1;

        /// <summary>The host's sign-in dialog is not reached from here: no new sign-in, as when the user cancels.</summary>
        public AuthSettings RequestCredentials(string address) => null;

        public bool GetPushAdditialAction() => ConfirmYesNo(Melnotro.Vcs.Git.Properties.Resources.Git_PullConfirmation);

        /// <summary>
        /// Appends the count to the text, so 3 conflicts add " (3)".
        /// </summary>
        public bool AskConflictResolveByUser(int conflictCount) =>
            ConfirmYesNo(Melnotro.Vcs.Git.Properties.Resources.Git_PulledChangesAreConflicts + $" ({conflictCount})");

        /// <summary>Asks for each file which side to keep; null as soon as the user cancels one.</summary>
        public IEnumerable<ConflictFile> GetConflictStrategyByUser(List<ConflictFile> conflicts)
        {
            // Files are asked in list order, and each answer changes that ConflictFile in place.
            foreach (var conflict in conflicts)
            {
                var answer = Ask($"{conflict.FilePath}: {conflict.ConflictType}", TaskDialogIcon.Question, "Use mine", "Use server");
                if (answer == TaskDialogResult.Cancel)
                {
                    // States already set for earlier files stay changed even though null is
                    // returned.
                    return null;
                }

                // Any answer other than the first button, apart from Cancel, counts as Use server.
                conflict.State = answer == TaskDialogResult.CustomButton_1 ? ConflictState.UseMe : ConflictState.UseServer;
            }

            return conflicts;
        }

        public void AskMoreConflictResolveByUser(int conflictCount, Action useMine, Action useServer, Action chooseEach)
        {
            var answer = Ask(Melnotro.Vcs.Git.Properties.Resources.Git_PulledChangesAreConflicts + $" ({conflictCount})",
                TaskDialogIcon.Question, "Use mine", "Use server", "Choose for each file");
            // The first, second and third buttons pick useMine, useServer and chooseEach; any
            // other answer, such as a cancel, runs nothing.
            var action = answer == TaskDialogResult.CustomButton_1 ? useMine
                : answer == TaskDialogResult.CustomButton_2 ? useServer
                : answer == TaskDialogResult.CustomButton_3 ? chooseEach : null;
            action?.Invoke();
        }

        private static TaskDialogResult Ask(string message, TaskDialogIcon icon, params string[] buttons) =>
            Utils.RunTaskDialog(Caption, message, new List<string>(buttons), icon, true);
    }

    /// <summary>The progress of one operation; the host shows it while the operation runs.</summary>
    public class ProgressDialog : IProgressDialog
    {
        public string Title { get; set; }

        public ProgressMonitorViewModel ViewModel { get; } = new ProgressMonitorViewModel();

        public void Show()
        {
            // Show only copies Title into the view model's text, so Title must be set first, and a
            // later change is not shown.
            ViewModel.Text = Title;
        }

        public void Dispose()
        {
        }
    }
}
