using PDNAnalyzer.Common;

namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// A source or load tile; its tag holds the model it shows.
    /// </summary>
    public interface IPinModelView
    {
        object Tag { get; set; }

        ControlStatus CurrentStatus { get; set; }

        string PowerPinDesc { get; set; }

        string GroundPinDesc { get; set; }

        bool IsPassCriteria { get; set; }

        void MakeResultViewVisible(bool visible);
    }
}
