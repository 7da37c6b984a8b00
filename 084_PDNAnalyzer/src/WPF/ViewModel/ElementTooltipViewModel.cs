/*
 * Tooltip view model that adds per-terminal data for an element to the shared tooltip fields.
 */
using System.Collections.Generic;
using PDNAnalyzer.WPF.Dialogs;

namespace PDNAnalyzer.WPF.ViewModel
{
    public class ElementTooltipViewModel : TooltipViewModel
    {
        public List<TerminalDataItem> TerminalsData { get; set; }
    }
}
