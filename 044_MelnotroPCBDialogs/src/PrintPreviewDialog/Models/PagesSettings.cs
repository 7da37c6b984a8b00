/*
 * A configurable section holding an ordered list of blocks, built the same way as
 * AdvancedSettings; its name and availability never change after construction.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using System.Collections.Generic;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models
{
    public class PagesSettings : IConfigurableSection
    {
        public PagesSettings(string name, bool isAvailable)
        {
            Name = name;
            IsAvailable = isAvailable;
            SettingsBlocks = new List<IConfigurableSectionBlock>();
        }

        public string Name { get; }

        public bool IsAvailable { get; }

        public IList<IConfigurableSectionBlock> SettingsBlocks { get; }

        /// <summary>
        /// Has no null or duplicate check, and blocks stay in registration order.
        /// </summary>
        public void RegisterSettingsBlock(IConfigurableSectionBlock sectionBlock)
        {
            SettingsBlocks.Add(sectionBlock);
        }
    }
}
