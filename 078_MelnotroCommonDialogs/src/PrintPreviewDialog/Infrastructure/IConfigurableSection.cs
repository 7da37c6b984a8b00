using System.Collections.Generic;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// A section of print settings: a named group of settings blocks.
    /// </summary>
    public interface IConfigurableSection
    {
        string Name { get; }

        bool IsAvailable { get; }

        IList<IConfigurableSectionBlock> SettingsBlocks { get; }
    }
}
