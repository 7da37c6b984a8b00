/*
 * A section block carrying the page array. Pages is null until assigned, and because the array is
 * shared, callers can replace elements in place and the block sees the change.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models
{
    public class PagesTabContent : IConfigurableSectionBlock
    {
        public PagesTabContent(string name, bool isAvailable)
        {
            Name = name;
            IsAvailable = isAvailable;
        }

        public string Name { get; }

        public bool IsAvailable { get; }

        public Page[] Pages { get; set; }
    }
}
