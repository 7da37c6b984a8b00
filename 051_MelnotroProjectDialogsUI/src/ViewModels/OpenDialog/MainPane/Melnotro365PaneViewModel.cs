/*
 * Wraps the cloud view model given at construction as the pane's content; initialization finishes
 * at once and the UI-settings hooks do nothing, so the pane has nothing of its own to load or
 * save.
 */
using System.Threading;
using System.Threading.Tasks;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    /// <summary>
    /// The cloud category's pane: it shows the sign-in and workspace content and loads nothing
    /// itself.
    /// </summary>
    public class Melnotro365PaneViewModel : MainPaneBaseViewModel
    {
        public Melnotro365PaneViewModel(Melnotro365ViewModel melnotro365ViewModel)
        {
            Content = melnotro365ViewModel;
        }

        public Melnotro365ViewModel Content { get; }
        /// <summary>
        /// Never assigned and has no setter, so it always reads false.
        /// </summary>
        public override bool HasTopRowContent { get; }

        protected override Task DoInitializeAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        internal override void LoadUISettings()
        {
        }

        internal override void SaveUISettings()
        {
        }
    }
}
