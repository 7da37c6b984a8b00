using DevExpress.Mvvm;

namespace SchLibGenerationTool.Model
{
    /// <summary>
    /// One row of the wizard's pin grid. Side and Position (the pin's place along its side, from
    /// the side's start) are set by the layout style, or by the user in the Manual style.
    /// </summary>
    public class PinData : ViewModelBase
    {
        private PinSide side;
        private int position;

        public string Designator { get; set; }

        public string Name { get; set; }

        public TPinElectrical ElectricalType { get; set; } = TPinElectrical.eElectricPassive;

        public PinSide Side
        {
            get { return side; }
            set { side = value; RaisePropertyChanged(); }
        }

        public int Position
        {
            get { return position; }
            set { position = value; RaisePropertyChanged(); }
        }
    }
}
