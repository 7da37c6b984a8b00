using PDNAnalyzer.WPF.ElementControl.CheckBoxTreeList;

namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// Backs the result tab: the nets and the layers whose results are shown, each a check-box list.
    /// </summary>
    public class ResultTabViewModel : ViewModelBase
    {
        public CheckBoxTreeListViewModel Nets { get; } = new CheckBoxTreeListViewModel("Nets");

        public CheckBoxTreeListViewModel Layers { get; } = new CheckBoxTreeListViewModel("Layers");

        public void SetView(ResultTab.ResultTab view)
        {
            view.NetsList.DataContext = Nets;
            view.LayerList.DataContext = Layers;
        }
    }
}
