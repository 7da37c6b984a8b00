// Stand-in for the host's Melnotro.Controls.TreeListHelper: searches of a tree list.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Melnotro.Controls
{
    public static class TreeListHelper
    {
        /// <summary>Every node, at any depth, that the predicate accepts.</summary>
        public static IEnumerable<TreeListNode> FindNodes(TreeList treeList, Func<TreeListNode, bool> predicate)
        {
            return All(treeList.Nodes).Where(predicate);
        }

        private static IEnumerable<TreeListNode> All(TreeListNodes nodes)
        {
            return nodes.SelectMany(node => new[] { node }.Concat(All(node.ChildNodes)));
        }
    }
}
