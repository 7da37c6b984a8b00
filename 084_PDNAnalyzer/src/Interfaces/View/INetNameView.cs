namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// A power or ground net tile.
    /// </summary>
    public interface INetNameView
    {
    }
}
