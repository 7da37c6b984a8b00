/*
 * Represents one entry in the open dialog's navigation list, pairing a name, category type and
 * location with the main pane it shows. InitializeCommand wraps the pane's own InitializeAsync, so
 * running the command loads that pane. Each entry starts out shown.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.Properties;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.NavigationCategories
{
    public class NavigationCategoryViewModel : NotifyPropertyChangedBase
    {
        public NavigationCategoryViewModel(string name, NavigationCategoryType type, LocationType location, MainPaneBaseViewModel mainPane)
        {
            Name = name;
            Type = type;
            MainPane = mainPane;
            Location = location;
            InitializeCommand = new AsyncCommand(InitializeAsync, false, false);
            IsShown = true;
        }

        public string Name { get; }

        public NavigationCategoryType Type { get; }

        public LocationType Location { get; }

        public MainPaneBaseViewModel MainPane { get; }

        public AsyncCommand InitializeCommand { get; }

        /// <summary>
        /// A plain auto-property, so setting it raises no property-changed notification.
        /// </summary>
        public bool IsShown { get; set; }

        private System.Threading.Tasks.Task InitializeAsync()
        {            
            return MainPane.InitializeAsync();
        }
    }
}
