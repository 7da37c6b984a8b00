using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.SCH.Dialogs.PrintPreviewDialog.Models
{
    /// <summary>
    /// Contains settings for drawing elements block.
    /// </summary>
    public class DrawingsBlockSettings : IConfigurableSectionBlock
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DrawingsBlockSettings"/> class.
        /// </summary>
        /// <param name="name">The title of a block.</param>
        /// <param name="isAvailable">Specifies if a block is available.</param>
        public DrawingsBlockSettings(string name, bool isAvailable)
        {
            // Name and IsAvailable are fixed at construction; only the print flags below can
            // change afterwards. Every flag starts as false, so nothing in this block prints until
            // a caller or view model sets it.
            Name = name;
            // A block that is not available still keeps its flags, and they stay readable and
            // settable on this object; IsAvailable does not clear or lock them.
            IsAvailable = isAvailable;
        }

        /// <summary>
        /// Gets a title of the block.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Indicates if the block is available for printing.
        /// </summary>
        public bool IsAvailable { get; }

        /// <summary>
        /// Gets or sets a value indicating whether print "no ERC" drawing element.
        /// </summary>
        public bool NoERCMarkers { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether print thin cross drawing element. 
        /// </summary>
        public bool ThinCross { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether print thick cross drawing element.
        /// </summary>
        public bool ThickCross { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether print small cross drawing element.
        /// </summary>
        public bool SmallCross { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether print checkbox drawing element.
        /// </summary>
        public bool Checkbox { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether print triangle drawing element. 
        /// </summary>
        public bool Triangle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether print parameter sets drawing element.
        /// </summary>
        public bool ParameterSets { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether print probes drawing element.
        /// </summary>
        public bool Probes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether print blankets drawings element.
        /// </summary>
        public bool Blankets { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether print notes element.
        /// </summary>
        public bool Notes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether print collapsed notes drawing element.
        /// </summary>
        public bool IncludeCollapsedNotes { get; set; }
    }
}
