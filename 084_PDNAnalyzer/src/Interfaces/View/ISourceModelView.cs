namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// A source tile.
    /// </summary>
    public interface ISourceModelView : IPinModelView
    {
    }
}
