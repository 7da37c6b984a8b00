using System.Collections.Generic;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.SCH.Dialogs.PrintPreviewDialog.Models
{
    /// <summary>
    /// Represents base settings of drawing elements section. 
    /// </summary>
    public class DrawingsSettings: IConfigurableSection
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DrawingsSettings"/> class.
        /// </summary>
        /// <param name="name">The title of a section.</param>
        /// <param name="isAvailable">Specifies if a section is available.</param>
        public DrawingsSettings(string name, bool isAvailable)
        {
            // Name and availability are fixed for the life of the section. Availability is stored
            // separately from each block's own, and the section does not change its blocks'
            // IsAvailable.
            Name = name;
            IsAvailable = isAvailable;
            // The list is created here and never replaced, so it is never null. A section with no
            // blocks registered has an empty list.
            SettingsBlocks = new List<IConfigurableSectionBlock>();
        }

        /// <summary>
        /// Gets a title of a section.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Indicates if a section is available.
        /// </summary>
        public bool IsAvailable { get; }

        /// <summary>
        /// Gets a list of the settings blocks aggregated in the section.
        /// </summary>
        public IList<IConfigurableSectionBlock> SettingsBlocks { get; }

        /// <summary>
        /// Adds a block of settings to a collection of other blocks. 
        /// </summary>
        /// <param name="sectionBlock">The settings block to add.</param>
        public void RegisterSettingsBlock(IConfigurableSectionBlock sectionBlock)
        {
            // Blocks are kept in the order they are registered, and the same instance can be added
            // twice. Null is not rejected here.
            SettingsBlocks.Add(sectionBlock);
        }
    }
}
