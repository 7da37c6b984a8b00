using System;
using PDNAnalyzer.WPF.ElementControl.CheckBoxTreeList;

namespace PDNAnalyzer.WPF
{
    /// <summary>
    /// Backs the HTML report window: the list of networks to report (the window's tree list shows this view
    /// model) and how the window is closed.
    /// </summary>
    public class HTMLReportWindowViewModel : CheckBoxTreeListViewModel
    {
        public HTMLReportWindowViewModel() : base("Networks")
        {
        }

        public Action CloseAction { get; set; }
    }
}
