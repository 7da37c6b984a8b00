/*
 * Holds the view content and external browser control of the project details view; replacing the
 * control raises no event.
 */
using RT_ClientServerInterface;
using VaultExplorer.Common.Wpf;

namespace VaultExplorer.Wpf.ViewModels
{
    public class ProjectDetailsViewModel : ViewModelBase
    {
        public object ViewContent { get; set; }

        public IExternalForm BrowserControl { get; set; }
    }
}
