/*
 * A section block with a fixed name and availability and one mutable flag, UseNetOverrideColor,
 * which stays false until set.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models
{
    public class ColorSettings : IConfigurableSectionBlock
    {
        public ColorSettings(string name, bool isAvailable)
        {
            Name = name;
            IsAvailable = isAvailable;
        }

        public string Name { get; }

        public bool IsAvailable { get; }

        public bool UseNetOverrideColor { get; set; }
    }
}
