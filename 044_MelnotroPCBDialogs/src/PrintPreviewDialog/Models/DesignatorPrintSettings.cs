/*
 * Holds the PrintPhysicalDesignators flag for a section block; the flag starts false, while name
 * and availability cannot change after construction.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models
{
    public class DesignatorPrintSettings : IConfigurableSectionBlock
    {
        public DesignatorPrintSettings(string name, bool isAvailable)
        {
            Name = name;
            IsAvailable = isAvailable;
        }

        public string Name { get; }

        public bool IsAvailable { get; }

        public bool PrintPhysicalDesignators { get; set; }
    }
}
