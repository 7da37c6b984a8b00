/*
 * Wraps a NetObject for binding. Name, the poly/plane connection flag and the connection count are
 * read straight from the model and raise no notification. The selection and DC-net flags exist
 * only in this view model and notify through SetProperty. NominalVoltage is a plain value that
 * raises no notification.
 */
using PDNA.DataModel;
using PDNAnalyzer.WPF.ViewModel;

namespace PDNAnalyzer.WPF.Dialogs
{
    class NetObjectViewModel:ViewModelBase<NetObject>
    {
        bool isSelected;
        bool isDCNet;
        public string Name
        {
            get
            {
                return Model.Name;
            }
        }
        public bool ConnectToPoly
        {
            get
            {
                return Model.ConnectWithPolyAndPlanes;
            }
        }
        public int Connections
        {
            get
            {
                return Model.Connections;
            }
        }
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                SetProperty(ref isSelected, value);
            }
        }
        public bool IsDCNet
        {
            get
            {
                return isDCNet;
            }
            set
            {
                SetProperty(ref isDCNet, value);
            }
        }
        public double NominalVoltage { get; set; }
    }
}
