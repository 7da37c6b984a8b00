/*
 * Font-replacement options for a section block: a master switch plus three flag-and-name pairs for
 * the default, serif and sans-serif fonts.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models
{
    public class ReplaceFontsSettings : IConfigurableSectionBlock
    {
        public ReplaceFontsSettings(string name, bool isAvailable)
        {
            Name = name;
            IsAvailable = isAvailable;
        }

        public string Name { get; }

        public bool IsAvailable { get; }
        public bool EnableFontReplacement { get; set; }
        /// <summary>
        /// Each Replace flag pairs with the font string after it; nothing requires that string when
        /// the flag is true, and strings start null.
        /// </summary>
        public bool ReplaceDefaultFont { get; set; }
        public string DefaultFont { get; set; }
        public bool ReplaceSerifFont { get; set; }
        public string SerifFont { get; set; }
        public bool ReplaceSansSerifFont { get; set; }
        public string SansSerifFont { get; set; }
    }
}
