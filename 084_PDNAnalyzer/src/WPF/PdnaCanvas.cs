using System.Windows.Controls;

namespace PDNAnalyzer.WPF
{
    /// <summary>
    /// The canvas the network diagram is drawn on; the report's diagrams are screenshots of it.
    /// </summary>
    public class PdnaCanvas : Canvas
    {
    }
}
