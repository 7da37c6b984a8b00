using System.Collections.Generic;
using Melnotro.PCB.DocumentViews.Models.Gloss;

namespace Melnotro.PCB.DocumentViews.ViewModels
{
    /// <summary>
    /// The gloss options the panel edits, as the repository reads them from and writes them to
    /// the board's routing options.
    /// </summary>
    public interface IPcbGlossPanelViewModel
    {
        bool AvoidPolygons { get; set; }

        bool AvoidRooms { get; set; }

        int DiffPairGap { get; set; }

        int Width { get; set; }

        GlossEffortType Effort { get; set; }

        HuggingStyle HuggingStyle { get; set; }

        double MinArcRatio { get; set; }

        int PadEntryStability { get; set; }

        double MiterRatio { get; set; }

        Dictionary<int, string> AvailableWidthValues { get; }

        Dictionary<int, string> AvailableDiffPairGapValues { get; }
    }
}
