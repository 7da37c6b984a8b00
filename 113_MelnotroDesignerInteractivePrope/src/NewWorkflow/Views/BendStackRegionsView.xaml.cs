/*
 * Keeps the height of a resizable grid row for the bend stack regions view in a settings service.
 * The constructor builds the XAML content and then passes this view to the settings helper. Saving
 * and restoring go through a row-height helper that InitializeStorageSettings creates.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class BendStackRegionsView : Decorator, IStorableStateControl
{
    const string BendStackRegionsViewKey = nameof(BendStackRegionsView);
    const double DefaultSize = 140;
    
    GridRowHeightStorageHelper? gridRowHeightStorageHelper;

    public BendStackRegionsView()
    {
        InitializeComponent();
        
        StorableStateControlHelper.FeedSettingsDataFromDataContext(this, this);
    }
    
    public void InitializeStorageSettings(string className, ISettingsService service)
    {
        // Only the first call creates the helper with this service, row and splitter. Later calls
        // only change the class name and keep the original service.
        if (gridRowHeightStorageHelper is null)
            gridRowHeightStorageHelper = new GridRowHeightStorageHelper(RowWithStackRegionsGrid, ResizingGridSplitter, service, className, BendStackRegionsViewKey, DefaultSize);
        else
            gridRowHeightStorageHelper.UpdatePrimitiveClassName(className);
    }
    
    /// <summary>
    /// Both calls do nothing until InitializeStorageSettings has run, because until then the helper
    /// is null.
    /// </summary>
    public void RestoreState() => gridRowHeightStorageHelper?.RestoreState();

    public void SaveState() => gridRowHeightStorageHelper?.SaveState();
}
