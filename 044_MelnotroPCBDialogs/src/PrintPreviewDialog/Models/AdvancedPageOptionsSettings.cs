/*
 * A configurable section block whose name and availability are fixed at construction, plus one
 * settable flag, PrintKeepoutObjects, which starts false.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models
{
    public class AdvancedPageOptionsSettings : IConfigurableSectionBlock
    {
        public AdvancedPageOptionsSettings(string name, bool isAvailable)
        {
            Name = name;
            IsAvailable = isAvailable;
        }

        public string Name { get; }

        public bool IsAvailable { get; }

        public bool PrintKeepoutObjects { get; set; }
    }
}
