/*
 * Board parameters view that builds its XAML content and then passes the strings panel to the
 * settings helper.
 */
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class BoardParametersView
{
    public BoardParametersView()
    {
        InitializeComponent();

        // The panel field is set by InitializeComponent, so this call must come after it.
        StorableStateControlHelper.FeedSettingsDataFromDataContext(this, StringsPanel);
    }
}
