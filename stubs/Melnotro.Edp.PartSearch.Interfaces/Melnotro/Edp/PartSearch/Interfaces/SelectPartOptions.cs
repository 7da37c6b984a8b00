// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.SelectPartOptions.
namespace Melnotro.Edp.PartSearch.Interfaces
{
    public class SelectPartOptions
    {
        public string SearchString { get; set; }
    }
}
