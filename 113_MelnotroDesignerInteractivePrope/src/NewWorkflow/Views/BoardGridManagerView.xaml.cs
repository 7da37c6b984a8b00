/*
 * Board grid manager view that keeps its grid row height in settings and opens the grid editor
 * when a row is double-clicked. The double-click handler reads the view model from DataContext and
 * runs its editor command. The row-height helper is created by InitializeStorageSettings, and
 * SaveState and RestoreState forward to it.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class BoardGridManagerView : Decorator, IStorableStateControl
{
  const string BoardGridManagerViewKey = nameof(BoardGridManagerView);
  const double DefaultSize = 150;

  GridRowHeightStorageHelper? gridRowHeightStorageHelper;

  public BoardGridManagerView()
  {
    InitializeComponent();
    // Runs after InitializeComponent, so the named row and splitter fields used later are already
    // set.
    StorableStateControlHelper.FeedSettingsDataFromDataContext(this, this);
  }

  private void TableView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
  {
    // A double-click that hits no data row, such as the header or empty space, opens nothing.
    if (e.HitInfo.RowHandle == GridControl.InvalidRowHandle)
      return;

    // The cast throws if DataContext is anything other than this view model.
    var vm = (BoardGridManagerViewModel)DataContext;
    var command = vm.ShowGridEditorCommand;
    // The command is checked first, so a disabled command is skipped instead of being run.
    if (command.CanExecute(null))
      command.Execute(null);
  }

  public void InitializeStorageSettings(string className, ISettingsService service)
  {
    // Created only once. Repeated calls only change the class name.
    if (gridRowHeightStorageHelper is null)
      gridRowHeightStorageHelper = new GridRowHeightStorageHelper(RowWithGridManager, ResizingGridSplitter, service, className, BoardGridManagerViewKey, DefaultSize);
    else
      gridRowHeightStorageHelper.UpdatePrimitiveClassName(className);
  }

  public void RestoreState() => gridRowHeightStorageHelper?.RestoreState();

  public void SaveState() => gridRowHeightStorageHelper?.SaveState();
}
