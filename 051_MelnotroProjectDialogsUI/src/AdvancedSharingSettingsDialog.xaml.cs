/*
 * Code-behind for a WPF window that builds its own view model from an Autofac lifetime scope.
 * Callers pass an integer settings value and a share category in through Initialize and read an
 * integer back through GetResult.
 */
using Autofac;
using Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.Enums;
using System.Windows;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI
{
    public partial class AdvancedSharingSettingsDialog : Melnotro.Controls.Wpf.Window
    {
        public AdvancedSharingSettingsDialog(ILifetimeScope scope)
        {
            this.InitializeComponent();
            // The window passes itself as the constructor argument named "dialog". Initialize and
            // GetResult both cast DataContext back to this view model type, so replacing
            // DataContext with any other object makes them throw InvalidCastException.
            this.DataContext = scope.Resolve<AdvancedSharingSettingsViewModel>(new NamedParameter("dialog", this));
        }

        public void Initialize(int settings, ShareCategoryType shareCategory) => 
            ((AdvancedSharingSettingsViewModel)this.DataContext).Initialize(settings, shareCategory);

        public int GetResult() => 
            ((AdvancedSharingSettingsViewModel)this.DataContext).GetResult();

    }
}
