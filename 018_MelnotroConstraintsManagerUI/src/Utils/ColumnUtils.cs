/*
 * Lifts the header of the grid column with the given field name up into the band header row above
 * it, so that the header and the band appear merged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Melnotro.ConstraintsManager.UI.Views.Controls.Grids;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using DependencyObject = System.Windows.DependencyObject;
using FrameworkElement = System.Windows.FrameworkElement;

namespace Melnotro.ConstraintsManager.UI.Utils
{
    public static class ColumnUtils
    {
        public static void MergeHeaders(GridControlEx rootGrid, string fieldName)
        {
            if (LayoutHelper.FindElement(rootGrid, el => el is GridColumnHeader && ((GridColumnHeader)el).DataContext is GridColumn && ((GridColumn)((GridColumnHeader)el).DataContext).FieldName == fieldName) is GridColumnHeader header)
            {
                // When the header sits in a banded header container below an ancestor Border with
                // an empty name, the container's border is hidden. Clipping is turned off on both
                // so the shifted header stays visible.
                if (LayoutHelper.FindParentObject<BandedViewHeaderItemsControl>(header) is BandedViewHeaderItemsControl unionColumnItemsControl &&
                    LayoutHelper.FindLayoutOrVisualParentObject(header, x => x is Border borderv && borderv.Name == "") is Border border)
                {
                    unionColumnItemsControl.BorderBrush = Brushes.Transparent;
                    unionColumnItemsControl.ClipToBounds = false;
                    border.ClipToBounds = false;
                }

                if (header != null)
                {
                    // The negative top margin moves the header 25 units up. The enclosing
                    // ContentPresenter's clip is removed for the same reason.
                    header.Margin = new Thickness(0, -25, 0, 0);
                    var cp = LayoutHelper.FindParentObject<ContentPresenter>(header);
                    cp.Clip = null;
                    cp.SetValue(FrameworkElementHelper.IsClippedProperty, false);
                }
            }
        }
    }
}
