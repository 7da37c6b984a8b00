/*
 * A configurable section that owns an ordered, growable list of blocks; its name and availability
 * are fixed at construction.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using System.Collections.Generic;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models
{
    public class AdvancedSettings : IConfigurableSection
    {
        public AdvancedSettings(string name, bool isAvailable)
        {
            Name = name;
            IsAvailable = isAvailable;
            SettingsBlocks = new List<IConfigurableSectionBlock>();
        }

        public string Name { get; }

        public bool IsAvailable { get; }

        public IList<IConfigurableSectionBlock> SettingsBlocks { get; }

        /// <summary>
        /// Appends in call order without checking for null or duplicates, so a block registered
        /// twice appears twice.
        /// </summary>
        public void RegisterSettingsBlock(IConfigurableSectionBlock sectionBlock)
        {
            SettingsBlocks.Add(sectionBlock);
        }
    }
}
