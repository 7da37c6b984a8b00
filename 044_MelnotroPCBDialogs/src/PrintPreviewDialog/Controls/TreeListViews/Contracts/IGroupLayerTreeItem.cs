namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts
{
    /// <summary>
    /// A top and bottom layer pair that belongs to one layer stack group.
    /// </summary>
    public interface IGroupLayerTreeItem : ILayerTreeItem
    {
        ILayerTreeItem Top { get; }

        ILayerTreeItem Bottom { get; }

        string SourceIdentity { get; }

        string SourceName { get; }
    }
}
