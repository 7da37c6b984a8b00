using PDNAnalyzer.Common;

namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// A power or ground net tile.
    /// </summary>
    public interface INetNameView
    {
        string NetName { get; set; }

        string ExplainText { get; set; }

        ControlStatus CurrentStatus { get; set; }
    }
}
