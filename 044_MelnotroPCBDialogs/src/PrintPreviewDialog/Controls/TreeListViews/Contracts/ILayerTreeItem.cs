using System;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts
{
    /// <summary>
    /// A layer row of the pages-and-layers tree; it tells its collection when its selection changes.
    /// </summary>
    public interface ILayerTreeItem
    {
        bool IsSelected { get; set; }

        event EventHandler SelectionChanged;
    }
}
