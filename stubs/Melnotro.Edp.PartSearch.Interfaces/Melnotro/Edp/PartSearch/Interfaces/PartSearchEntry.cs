// Stand-in for the host's Melnotro.Edp.PartSearch.Interfaces.PartSearchEntry: records the last search panel request.
namespace Melnotro.Edp.PartSearch.Interfaces
{
    public class PartSearchEntry
    {
        public static PartSearchEntry Instance { get; } = new PartSearchEntry();

        public string ShownSearch { get; private set; }

        public void ShowSearchPanel(string searchString) => ShownSearch = searchString;
    }
}
