/*
 * Adapts libgit2's push callbacks to a progress view model; returning Report's answer lets false
 * cancel the push.
 */
using LibGit2Sharp;
using LibGit2Sharp.Handlers;
using Melnotro.Vcs.Git.UI.ViewModels;

namespace Melnotro.Vcs.Git.Implementation.LibGit2.Progress
{
    /// <summary>Shows libgit2's pack and push progress in a progress dialog.</summary>
    internal class PushProgressMonitor
    {
        private readonly ProgressMonitorViewModel viewModel;

        public PushProgressMonitor(ProgressMonitorViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public bool OnPackBuilderProgress(PackBuilderStage stage, int current, int total)
        {
            // The label is the stage's enum name, with current and total counting within that
            // stage.
            return viewModel.Report(stage.ToString(), current, total);
        }

        public bool OnPushTransferProgress(int current, int total, long bytes)
        {
            // Object counts drive the bar; the byte count is not shown.
            return viewModel.Report("Writing objects", current, total);
        }
    }
}
