/*
 * Base classes for view models: change notification from ObservableObject, plus a generic variant
 * whose Model property notifies when set.
 */
using PDNA.Common;

namespace PDNAnalyzer.WPF.ViewModel
{
    public abstract class ViewModelBase : ObservableObject
    {
    }


    public abstract class ViewModelBase<TModel> : ViewModelBase
    {
        private TModel model;
        public TModel Model
        {
            get { return model; }
            set { SetProperty(ref model, value, () => Model); }
        }
    }
}
