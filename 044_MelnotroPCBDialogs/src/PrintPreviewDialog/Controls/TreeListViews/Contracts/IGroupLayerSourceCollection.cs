using System.Collections.Generic;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts
{
    /// <summary>
    /// A layer collection split into layer stack groups, each shown as a sub-node unless the
    /// groups are hidden.
    /// </summary>
    public interface IGroupLayerSourceCollection : ILayerCollectionTreeItem
    {
        LayerGroupInfo[] GetGroups();

        ILayerCollectionTreeItem GetLayersForGroup(LayerGroupInfo groupInfo);

        bool AreGroupsHidden { get; }

        IEnumerable<ILayerTreeItem> AllLayers { get; }
    }
}
