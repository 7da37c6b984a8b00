// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.SearchMode: when a search box applies its text.
namespace Melnotro.Controls.Wpf
{
    public enum SearchMode
    {
        Instant
    }
}
