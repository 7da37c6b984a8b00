/*
 * Keeps the height of the resizable parameters grid row for the board array parameters view in a
 * settings service. InitializeStorageSettings creates a row-height helper once, and SaveState and
 * RestoreState forward to it.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using System.Windows.Controls;
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class BoardArrayParametersView : Decorator, IStorableStateControl
{
     const string BoardArrayParametersViewKey = nameof(BoardArrayParametersView);
    /// <summary>
    /// Fallback row height passed to the helper, used when no stored height applies.
    /// </summary>
    const double DefaultSize = 240;
    
    GridRowHeightStorageHelper? gridRowHeightStorageHelper;

    public BoardArrayParametersView()
    {
        InitializeComponent();
        
        StorableStateControlHelper.FeedSettingsDataFromDataContext(this, this);
    }
    
    public void InitializeStorageSettings(string className, ISettingsService service)
    {
        // The first call creates the helper. Any later call only updates the class name, so a
        // different service passed later is ignored.
        if (gridRowHeightStorageHelper is null)
            gridRowHeightStorageHelper = new GridRowHeightStorageHelper(RowWithParametersGrid, ResizingGridSplitter, service, className, BoardArrayParametersViewKey, DefaultSize);
        else
            gridRowHeightStorageHelper.UpdatePrimitiveClassName(className);
    }
    
    /// <summary>
    /// Both calls are no-ops before InitializeStorageSettings, because the null-conditional skips a
    /// missing helper.
    /// </summary>
    public void RestoreState() => gridRowHeightStorageHelper?.RestoreState();

    public void SaveState() => gridRowHeightStorageHelper?.SaveState();
}
