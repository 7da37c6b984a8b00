/*
 * Code-behind for a panel whose grid row height the user can resize with a splitter. The height is
 * stored through a helper that is created on the first InitializeStorageSettings call and later
 * retargeted to a new class name. RestoreState and SaveState do nothing until that first call.
 * Pressing Escape in the grid clears its selection and moves focus to the check-all button.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Views.HealthCheck;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

public partial class HealthCheckCategoriesPanel : IStorableStateControl
{
    private const string HealthCheckCategoriesPanelKey = "HealthCheckCategoriesPanel";
    private const double DefaultSize = 300;

    private GridRowHeightStorageHelper? gridRowHeightStorageHelper;

    public HealthCheckCategoriesPanel()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Escape is not marked handled, so the grid still processes it after focus has moved.
    /// </summary>
    private void HealthCheckCategoriesDataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (sender is DataGrid grid && e.Key == Key.Escape)
        {
            grid.UnselectAll();
            Keyboard.Focus(CheckAllButton);
        }
    }

    /// <summary>
    /// Only the first call sets the row, splitter, key and default size; later calls just change
    /// the class name.
    /// </summary>
    public void InitializeStorageSettings(string className, ISettingsService service)
    {
        if (gridRowHeightStorageHelper == null)
        {
            gridRowHeightStorageHelper = new GridRowHeightStorageHelper(
                CategoriesRowDefinition,
                ResizingGridSplitter,
                service,
                className,
                HealthCheckCategoriesPanelKey,
                DefaultSize);

            return;
        }

        gridRowHeightStorageHelper.UpdatePrimitiveClassName(className);
    }

    public void RestoreState() => this.gridRowHeightStorageHelper?.RestoreState();

    public void SaveState() => this.gridRowHeightStorageHelper?.SaveState();
}
