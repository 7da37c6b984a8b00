namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// An element of the network view that a click selects.
    /// </summary>
    public interface ISelectable
    {
        bool Selected { get; set; }
    }
}
