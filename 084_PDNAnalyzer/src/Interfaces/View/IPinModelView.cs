namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// A source or load tile; its tag holds the model it shows.
    /// </summary>
    public interface IPinModelView
    {
        object Tag { get; set; }
    }
}
