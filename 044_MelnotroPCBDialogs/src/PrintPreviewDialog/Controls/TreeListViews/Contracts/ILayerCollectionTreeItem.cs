using System;
using System.Collections.Generic;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts
{
    /// <summary>
    /// A named collection of layer rows, shown as one node of the tree.
    /// </summary>
    public interface ILayerCollectionTreeItem
    {
        string Name { get; }

        IEnumerable<ILayerTreeItem> Layers { get; }

        int AllLayersCount { get; }

        int SelectedLayersCount { get; }

        bool AreAnyLayersVisible { get; set; }

        bool AreAllLayersVisibleDefined { get; }

        event EventHandler SelectionChanged;
    }
}
