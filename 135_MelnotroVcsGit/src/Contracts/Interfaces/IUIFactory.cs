using System;
using System.Collections.Generic;
using Melnotro.Vcs.Git.Contracts.Interfaces.Windows;

namespace Melnotro.Vcs.Git.Contracts.Interfaces
{
    /// <summary>The dialogs the Git provider shows.</summary>
    public interface IUIFactory
    {
        IProgressDialog CreateProgressDialog();

        void ShowWarning(string message);

        void ShowError(string message, string caption);

        bool ConfirmYesNo(string message);

        /// <summary>Asks for the sign-in to an address; null when the user cancels.</summary>
        AuthSettings RequestCredentials(string address);

        /// <summary>True when the user wants to pull and merge after a push was refused as not fast-forward.</summary>
        bool GetPushAdditialAction();

        bool AskConflictResolveByUser(int conflictCount);

        /// <summary>The conflicts with the side the user chose for each; null when the user cancels.</summary>
        IEnumerable<ConflictFile> GetConflictStrategyByUser(List<ConflictFile> conflicts);

        void AskMoreConflictResolveByUser(int conflictCount, Action useMine, Action useServer, Action chooseEach);
    }
}
