/*
 * A fixed-size bordered cell showing one summary text, with the caller's width and one layer row's
 * height. The text is centred vertically, aligned horizontally by the model and kept 4 units from
 * each side.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.LayerStackManager.UI.ViewModels.Board.Models;

namespace Melnotro.LayerStackManager.UI.Controls.BoardSectionGraphics
{
    /// <summary>
    /// One cell of the board summary column.
    /// </summary>
    public class InfoCellRender : Border
    {
        public InfoCellRender(InfoColumnViewModel model, double width)
        {
            Width = width;
            Height = LayerRender.RowHeight;
            Child = new TextBlock { Text = model.Text, HorizontalAlignment = model.Alignment, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 0, 4, 0) };
        }
    }
}
