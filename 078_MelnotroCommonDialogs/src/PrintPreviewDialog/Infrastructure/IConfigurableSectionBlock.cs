namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// A block of print settings inside a section.
    /// </summary>
    public interface IConfigurableSectionBlock
    {
        string Name { get; }

        bool IsAvailable { get; }
    }
}
