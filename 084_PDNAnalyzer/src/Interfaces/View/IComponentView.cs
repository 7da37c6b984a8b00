namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// A component tile.
    /// </summary>
    public interface IComponentView
    {
    }
}
