// Stand-in for DevExpress.Xpf.Grid.GridMenuEventArgs: a grid context menu about to open, with its items and the changes made to it.
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Grid
{
    public class GridMenuEventArgs : EventArgs
    {
        public GridMenuType MenuType { get; set; }

        public GridMenuInfo MenuInfo { get; set; }

        public IList<BarItemLink> Items { get; set; } = new List<BarItemLink>();

        /// <summary>Items to add and RemoveBarItemAndLinkAction entries, applied to the menu in order.</summary>
        public IList Customizations { get; } = new ArrayList();
    }
}
