/*
 * Violation row whose Description never returns null and has each Environment.NewLine replaced by
 * a space, so a two-line text reads as one line.
 */
using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Models
{
    public class Violation
    {
        public string Description
        {
            get
            {
                return (description ?? string.Empty).Replace(System.Environment.NewLine, " ");
            }
            set
            {
                description = value;
            }
        }

        private string description;

        public IPCB_Violation Data { get; set; }
    }
}
