/*
 * Navigation bar model: the breadcrumb collection forms the shown path, and the copy command puts
 * that path on the clipboard.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using VaultExplorer.Common.Wpf;

namespace VaultExplorer.Wpf.ViewModels
{
    public class NavigatorViewModel : ViewModelBase
    {
        public NavigatorViewModel()
        {
            // Copying needs breadcrumbs on the path; it puts the breadcrumb path on the clipboard.
            CopyCommand = new SimpleCommand(() => Clipboard.SetDataObject(Path, true), () => Breadcrumbs.Count > 0);
        }

        public ObservableCollection<BreadcrumbViewModel> Breadcrumbs { get; } = new ObservableCollection<BreadcrumbViewModel>();

        /// <summary>
        /// Recomputed on every read from the breadcrumb names, so "Projects" then "Board" gives
        /// "Projects/Board"; with no breadcrumbs the result is empty.
        /// </summary>
        public string Path => string.Join("/", Breadcrumbs.Select(b => b.Name));

        public ICommand CopyCommand { get; }
    }
}
