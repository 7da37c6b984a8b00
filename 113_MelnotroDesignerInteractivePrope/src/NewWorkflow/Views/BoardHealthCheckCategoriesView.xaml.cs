/*
 * Health-check categories view whose constructor builds the XAML content and then passes the
 * categories panel to the settings helper.
 */
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class BoardHealthCheckCategoriesView : Decorator
{
    public BoardHealthCheckCategoriesView()
    {
        InitializeComponent();
        
        // This must follow InitializeComponent, because the panel field is assigned there.
        StorableStateControlHelper.FeedSettingsDataFromDataContext(this, HealthCheckCategoriesPanel);
    }
}
