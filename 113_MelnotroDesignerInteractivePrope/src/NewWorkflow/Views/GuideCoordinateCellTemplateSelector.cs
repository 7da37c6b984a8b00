/*
 * Chooses a cell template for a guide coordinate column. A horizontal guide in the X column, or a
 * vertical guide in the Y column, gets the non-editable cell template from the table view's
 * resources. Every other cell gets null, which picks no special template.
 */
using DevExpress.Xpf.Grid;
using System.Windows.Controls;
using System;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardGuideManager;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

class GuideCoordinateCellTemplateSelector : DataTemplateSelector
{
  public const string NonEditableCellTemplateName = "NonEditableCell";
  /// <summary>
  /// Tells the selector which column it serves. Only X and Y are handled, and any other value
  /// throws.
  /// </summary>
  public Coordinate CellCoordinate { get; set; }

  public override DataTemplate? SelectTemplate(object item, DependencyObject container)
  {
    if (item is null)
      throw new InvalidOperationException();

    // These casts throw if the cell is not a grid cell in a table view with a guide row.
    var cellData = (GridCellData)item;
    var view = (TableView)cellData.View;
    var vm = (GuidePlacementViewModel)cellData.RowData.Row;
    switch (CellCoordinate)
    {
      case Coordinate.X:
      {
        // For example, a horizontal guide's X cell gets the non-editable template, while a
        // vertical guide's X cell returns null.
        if (!vm.IsHorizontal)
          return null;
        // FindResource throws if no resource with this name can be reached from the view.
        return (DataTemplate)view.FindResource(NonEditableCellTemplateName);
      }
      case Coordinate.Y:
      {
        if (!vm.IsVertical)
          return null;
        return (DataTemplate)view.FindResource(NonEditableCellTemplateName);
      }
      default:
        throw new NotImplementedException();
    }
  }
}
