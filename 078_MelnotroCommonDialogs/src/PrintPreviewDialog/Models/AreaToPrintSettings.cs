using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Models
{
    /// <summary>
    /// The area to print: the entire sheet, or the rectangle between two corners in the current
    /// measurement units.
    /// </summary>
    public class AreaToPrintSettings : IConfigurableSectionBlock
    {
        public AreaToPrintSettings(string name, bool isAvailable)
        {
            Name = name;
            IsAvailable = isAvailable;
        }

        public string Name { get; }

        public bool IsAvailable { get; }

        public bool EntireSheet { get; set; }

        public int TopRightPointX { get; set; }

        public int TopRightPointY { get; set; }

        public int BottomLeftPointX { get; set; }

        public int BottomLeftPointY { get; set; }
    }
}
