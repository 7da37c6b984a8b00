namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// A load tile.
    /// </summary>
    public interface ILoadModelView : IPinModelView
    {
    }
}
