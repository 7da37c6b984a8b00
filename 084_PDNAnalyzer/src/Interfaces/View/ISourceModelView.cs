namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// A source tile: the source's values and the currents its results give.
    /// </summary>
    public interface ISourceModelView : IPinModelView
    {
        string VoltageText { get; set; }

        string ResistanceText { get; set; }

        string MaxCurrentText { get; set; }

        string MaxPwrPinCurrentText { get; set; }

        string MaxGndPinCurrentText { get; set; }

        string ResultCurrentText { get; set; }

        string ResultPwrPinCurrentText { get; set; }

        string ResultGndPinCurrentText { get; set; }
    }
}
