/*
 * Board guide manager view that keeps the height of its resizable grid row in a settings service.
 * InitializeStorageSettings builds a row-height helper on the first call and only updates its
 * class name afterwards. SaveState and RestoreState forward to that helper and do nothing before
 * it exists.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardGuideManager;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class BoardGuideManagerView : Decorator, IStorableStateControl
{
  const string BoardGuideManagerViewKey = nameof(BoardGuideManagerView);
  /// <summary>
  /// Height passed to the helper when no stored value is used.
  /// </summary>
  const double DefaultSize = 150;

  GridRowHeightStorageHelper? gridRowHeightStorageHelper;

  public BoardGuideManagerView()
  {
    InitializeComponent();
    StorableStateControlHelper.FeedSettingsDataFromDataContext(this, this);
  }

  public void InitializeStorageSettings(string className, ISettingsService service)
  {
    if (gridRowHeightStorageHelper is null)
      gridRowHeightStorageHelper = new GridRowHeightStorageHelper(RowWithGuidManager, ResizingGridSplitter, service, className, BoardGuideManagerViewKey, DefaultSize);
    else
      gridRowHeightStorageHelper.UpdatePrimitiveClassName(className);
  }

  public void RestoreState() => gridRowHeightStorageHelper?.RestoreState();

  public void SaveState() => gridRowHeightStorageHelper?.SaveState();
}
