// Stand-in for the part search views' ShortPartChoiceSummaryView_IPP: an empty control.
namespace Melnotro.Edp.PartSearch.Views.SupplyChain.Views
{
    public class ShortPartChoiceSummaryView_IPP : System.Windows.Controls.UserControl, Melnotro.Edp.PartSearch.Interfaces.SupplyChain.ISupplyChainWpfView
    {
    }
}
