/*
 * Pane that only wraps a ServersViewModel. Its initialization completes at once, it saves and
 * loads no UI settings, and HasTopRowContent is false because the override has no initializer.
 */
using System.Threading;
using System.Threading.Tasks;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    public class NexusServersPaneViewModel : MainPaneBaseViewModel
    {
        public NexusServersPaneViewModel(ServersViewModel serversViewModel)
        {
            Content = serversViewModel;
        }

        public ServersViewModel Content { get; }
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
