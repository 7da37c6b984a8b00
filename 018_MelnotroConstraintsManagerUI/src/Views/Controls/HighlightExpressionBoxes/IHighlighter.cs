using System.Windows.Media;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.HighlightExpressionBoxes
{
    /// <summary>
    /// Colours the text of one block of an expression box.
    /// </summary>
    public interface IHighlighter
    {
        /// <summary>
        /// Takes the code the previous block ended with (-1 for the first) and returns the code
        /// this block ends with, so state such as an open string carries over.
        /// </summary>
        int Highlight(FormattedText text, int previousBlockCode);
    }
}
