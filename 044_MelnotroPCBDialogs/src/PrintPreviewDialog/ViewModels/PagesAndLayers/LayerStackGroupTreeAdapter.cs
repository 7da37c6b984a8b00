using System.Collections.Generic;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers
{
    /// <summary>
    /// The layers of one layer stack group, named after the group.
    /// </summary>
    public class LayerStackGroupTreeAdapter : LayerCollectionTreeAdapter, IGroupLayerCollection
    {
        public LayerStackGroupTreeAdapter(IEnumerable<ILayerTreeItem> layers, LayerGroupInfo groupInfo)
            : base(groupInfo.Name, layers)
        {
            GroupInfo = groupInfo;
        }

        public LayerGroupInfo GroupInfo { get; }

        public string Identity => GroupInfo.Identity;
    }
}
