/*
 * Code-behind for a panel with a splitter-resized issues row whose height is persisted by a
 * helper. The helper is created on the first InitializeStorageSettings call, and RestoreState and
 * SaveState do nothing before then. Pressing Escape in the issues grid clears its selection and
 * moves keyboard focus to the fix-issues button.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Views.HealthCheck;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

public partial class HealthCheckIssuesPanel : IStorableStateControl
{
    private const string HealthCheckIssuesPanelKey = "HealthCheckIssuesPanel";
    private const double DefaultSize = 160;

    private GridRowHeightStorageHelper? gridRowHeightStorageHelper;

    public HealthCheckIssuesPanel()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The key is left unhandled, so the grid still sees Escape after the selection is cleared.
    /// </summary>
    private void HealthCheckIssuesDataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (sender is DataGrid grid && e.Key == Key.Escape)
        {
            grid.UnselectAll();
            Keyboard.Focus(FixIssuesButton);
        }
    }

    /// <summary>
    /// Later calls keep the existing helper and its key and default size, and only pass on the new
    /// class name.
    /// </summary>
    public void InitializeStorageSettings(string className, ISettingsService service)
    {
        if (gridRowHeightStorageHelper == null)
        {
            gridRowHeightStorageHelper = new GridRowHeightStorageHelper(
                IssuesRowDefinition,
                ResizingGridSplitter,
                service,
                className,
                HealthCheckIssuesPanelKey,
                DefaultSize);

            return;
        }

        gridRowHeightStorageHelper.UpdatePrimitiveClassName(className);
    }

    public void RestoreState() => this.gridRowHeightStorageHelper?.RestoreState();

    public void SaveState() => this.gridRowHeightStorageHelper?.SaveState();
}
