namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts
{
    /// <summary>
    /// The layers of one layer stack group; the tree keeps a group expanded by its identity when
    /// it rebuilds.
    /// </summary>
    public interface IGroupLayerCollection : ILayerCollectionTreeItem
    {
        string Identity { get; }
    }
}
