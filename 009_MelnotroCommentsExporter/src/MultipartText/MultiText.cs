using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Comments.Exporter.MultipartText
{
    /// <summary>
    /// The text of a report cell as runs of plain text and links, in reading order.
    /// </summary>
    public class MultiText : List<TextPart>
    {
        /// <summary>
        /// A null part gives an empty text that parts can be added to.
        /// </summary>
        public MultiText(TextPart part)
        {
            if (part != null)
            {
                Add(part);
            }
        }

        public string Text => string.Concat(this.Select(part => part.Text));
    }
}
