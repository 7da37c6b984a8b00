namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// A load tile: a resistor (passive) or current load, its values and the voltage its results give.
    /// </summary>
    public interface ILoadModelView : IPinModelView
    {
        bool IsPassive { get; set; }

        string ResistanceText { get; set; }

        string CurrentText { get; set; }

        string MinVoltageText { get; set; }

        string ResultVoltageText { get; set; }
    }
}
