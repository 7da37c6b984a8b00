/*
 * Groups layer tree items by their source, so a tree can show them as layer stack groups. The
 * constructor stores the show-groups flag and then runs FillItemGroups. That method collects every
 * item's top and bottom layer into one list and builds a LayerStackGroupTreeAdapter for each
 * distinct group info. Counts and visibility are then answered by those group adapters rather than
 * by the base class's item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts;
namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers
{
    public class GroupLayerCollectionTreeAdapter : LayerCollectionTreeAdapter, IGroupLayerSourceCollection
    {
        private readonly bool showGroups;
        private readonly Dictionary<LayerGroupInfo, LayerStackGroupTreeAdapter> layerGroups = new Dictionary<LayerGroupInfo, LayerStackGroupTreeAdapter>();
        private readonly IList<ILayerTreeItem> allLayers;

        public GroupLayerCollectionTreeAdapter(string name, IEnumerable<IGroupLayerTreeItem> layers, bool showGroups)
            : base(name, layers)
        {
            this.showGroups = showGroups;
            // Must be created before FillItemGroups runs, since that method appends to it.
            allLayers = new List<ILayerTreeItem>();
            FillItemGroups();
        }

        private void FillItemGroups()
        {
            layerGroups.Clear();

            // With no layers the dictionary stays empty, so GetGroups returns an empty array,
            // AllLayersCount is zero and AreAnyLayersVisible is false.
            if (Layers == null)
            {
                return;
            }

            var groupItems = Layers.OfType<IGroupLayerTreeItem>().ToList();

            var layerGroupInfos = new HashSet<LayerGroupInfo>();
            // All top layers are added first, then all bottom layers. For items A and B the list
            // is A.Top, B.Top, A.Bottom, B.Bottom.
            foreach (var topLayer in groupItems.Select(x => x.Top))
            {
                allLayers.Add(topLayer);
            }

            foreach (var bottomLayer in groupItems.Select(x => x.Bottom))
            {
                allLayers.Add(bottomLayer);
            }

            foreach (IGroupLayerTreeItem item in groupItems)
            {
                var groupInfo = new LayerGroupInfo(item.SourceIdentity, item.SourceName);
                if (!layerGroupInfos.Contains(groupInfo))
                {
                    layerGroupInfos.Add(groupInfo);
                }
            }

            foreach (var groupInfo in layerGroupInfos)
            {
                // Items are matched on identity alone. For example, items with source identities
                // 1, 1 and 2 give two groups, the first holding two items.
                var result = groupItems.Where(treeItem => treeItem.SourceIdentity == groupInfo.Identity).ToList();
                layerGroups.Add(groupInfo, new LayerStackGroupTreeAdapter(result, groupInfo));
            }
        }

        public IEnumerable<ILayerTreeItem> AllLayers
        {
            get { return allLayers; }
        }

        public LayerGroupInfo[] GetGroups()
        {
            return layerGroups.Keys.ToArray();
        }

        public ILayerCollectionTreeItem GetLayersForGroup(LayerGroupInfo groupInfo)
        {
            // An unknown group gets a fresh empty adapter instead of a KeyNotFoundException from
            // the indexer.
            if (!layerGroups.ContainsKey(groupInfo))
            {
                return new LayerStackGroupTreeAdapter(Enumerable.Empty<ILayerTreeItem>(), groupInfo);
            }

            return layerGroups[groupInfo];
        }

        public override int AllLayersCount
        {
            get { return layerGroups.Sum(group => group.Value.AllLayersCount); }
        }

        public override bool AreAnyLayersVisible
        {
            get { return layerGroups.Any(group => group.Value.AreAnyLayersVisible); }
            set
            {
                // Setting visibility fans out to every group adapter, while reading it is true as
                // soon as any group reports a visible layer.
                foreach (var group in layerGroups.Values)
                {
                    group.AreAnyLayersVisible = value;
                }
            }
        }

        public bool AreGroupsHidden => !showGroups;
    }
}
