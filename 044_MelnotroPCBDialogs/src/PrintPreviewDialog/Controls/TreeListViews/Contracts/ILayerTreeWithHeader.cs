namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts
{
    /// <summary>
    /// A layer collection whose node shows a header row above its layers.
    /// </summary>
    public interface ILayerTreeWithHeader
    {
    }
}
