/*
 * Holds the general print settings section: a name and an availability flag fixed at construction,
 * and a list of blocks that grows as blocks are registered.
 */
using System.Collections.Generic;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Models
{
    /// <summary>
    /// The general section of the print settings, holding the blocks registered in it.
    /// </summary>
    public class GeneralSettings : IConfigurableSection
    {
        public GeneralSettings(string name, bool isAvailable)
        {
            Name = name;
            IsAvailable = isAvailable;
            SettingsBlocks = new List<IConfigurableSectionBlock>();
        }

        public string Name { get; }

        public bool IsAvailable { get; }

        public IList<IConfigurableSectionBlock> SettingsBlocks { get; }

        public void RegisterSettingsBlock(IConfigurableSectionBlock sectionBlock)
        {
            // Blocks are appended in registration order with no check, so the same block can be
            // registered twice.
            SettingsBlocks.Add(sectionBlock);
        }
    }
}
