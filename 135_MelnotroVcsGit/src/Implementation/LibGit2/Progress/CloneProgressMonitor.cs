/*
 * Adapts libgit2's clone callbacks to one progress view model; the bool results go back to
 * LibGit2Sharp, where false cancels the operation.
 */
using LibGit2Sharp;
using Melnotro.Vcs.Git.UI.ViewModels;

namespace Melnotro.Vcs.Git.Implementation.LibGit2.Progress
{
    /// <summary>Shows libgit2's fetch and checkout progress in a progress dialog.</summary>
    internal class CloneProgressMonitor
    {
        private readonly ProgressMonitorViewModel viewModel;

        public CloneProgressMonitor(ProgressMonitorViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public bool OnProgress(string serverProgressOutput)
        {
            // Server text replaces the label while the current value and maximum stay as they
            // were.
            return viewModel.Report(serverProgressOutput, viewModel.Value, viewModel.Maximum);
        }

        public bool OnTransferProgress(TransferProgress progress)
        {
            // Counts received objects against the total, so 150 of 600 objects shows a quarter
            // done.
            return viewModel.Report("Receiving objects", progress.ReceivedObjects, progress.TotalObjects);
        }

        public void OnCheckoutProgress(string path, int completedSteps, int totalSteps)
        {
            // The checkout callback returns nothing, so Report's answer is not used.
            viewModel.Report(path, completedSteps, totalSteps);
        }
    }
}
