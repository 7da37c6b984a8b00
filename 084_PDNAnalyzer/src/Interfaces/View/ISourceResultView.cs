namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// The result tile of a source: its total, power-pin and ground-pin currents.
    /// </summary>
    public interface ISourceResultView : IResultView
    {
        string ResultCurrentText { get; set; }

        string ResultPwrPinCurrentText { get; set; }

        string ResultGndPinCurrentText { get; set; }
    }
}
