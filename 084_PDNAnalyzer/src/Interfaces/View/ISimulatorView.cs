namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// The main view of the analyzer.
    /// </summary>
    public interface ISimulatorView
    {
    }
}
