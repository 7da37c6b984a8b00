/*
 * Shared tooltip data: result values and custom properties keyed by name, plus a message.
 */
using System.Collections.Generic;

namespace PDNAnalyzer.WPF.ViewModel
{
    public class TooltipViewModel : ViewModelBase
    {
        public Dictionary<string, object> ResultData { get; set; }
        public Dictionary<string, object> CustomProperties { get; set; }

        public string Message { get; set; }
    }
}
