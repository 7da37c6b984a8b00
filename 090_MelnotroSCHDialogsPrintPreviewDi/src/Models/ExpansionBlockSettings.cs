using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.SCH.Dialogs.PrintPreviewDialog.Models
{
    /// <summary>
    /// Contains settings for expansion properties block.
    /// </summary>
    public class ExpansionBlockSettings: IConfigurableSectionBlock
    {
        /// <summary>
        /// Creates a new instance of the <see cref="ExpansionBlockSettings"/> class.
        /// </summary>
        /// <param name="name">The title of a block.</param>
        /// <param name="isAvailable">Specifies if a block is available.</param>
        public ExpansionBlockSettings(string name, bool isAvailable)
        {
            // Name and IsAvailable cannot change after construction. All five expansion flags
            // start as false, so nothing is expanded until one is set.
            Name = name;
            // An unavailable block still holds and exposes its flags; IsAvailable only reports
            // whether the block is available.
            IsAvailable = isAvailable;
        }

        /// <summary>
        /// Gets a title of the block.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Indicates if the block is available.
        /// </summary>
        public bool IsAvailable { get; }

        /// <summary>
        /// Gets or sets a value indicating whether to expand designators.
        /// </summary>
        public bool ExpandDesignators { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to expand net labels.
        /// </summary>
        public bool ExpandNetLabels { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to expand ports and sheet entries.
        /// </summary>
        public bool ExpandPortsAndSheetEntries { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to expand sheet number parameters.
        /// </summary>
        public bool ExpandSheetNumberParams { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to expand document number parameters.
        /// </summary>
        public bool ExpandDocumentNumberParams { get; set; }
    }
}
