using System.Collections.Generic;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.HighlightExpressionBoxes
{
    /// <summary>
    /// The highlighters expression boxes can use, by id ("VHDL_" and the theme's layout id).
    /// The tree holds no highlighter definitions, so none is registered and boxes show plain text.
    /// </summary>
    public class HighlighterManager
    {
        public static HighlighterManager Instance { get; } = new HighlighterManager();

        public IDictionary<string, IHighlighter> Highlighters { get; } = new Dictionary<string, IHighlighter>();
    }
}
