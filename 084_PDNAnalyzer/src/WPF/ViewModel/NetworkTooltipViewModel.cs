/*
 * Tooltip view model for a network, adding nothing to the shared tooltip fields.
 */
namespace PDNAnalyzer.WPF.ViewModel
{
    public class NetworkTooltipViewModel : TooltipViewModel
    {
    }
}
