namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// The result tile of a load: the voltage it gets.
    /// </summary>
    public interface ILoadResultView : IResultView
    {
        string ResultVoltageText { get; set; }
    }
}
