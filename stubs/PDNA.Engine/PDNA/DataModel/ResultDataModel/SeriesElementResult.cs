// Stand-in for the analyzer engine's PDNA.DataModel.ResultDataModel.SeriesElementResult: the current through a
// series element and the voltage it drops.
namespace PDNA.DataModel.ResultDataModel
{
    public class SeriesElementResult : CompPinResult
    {
        public double ActualCurrent { get; set; }

        public double ActualVoltage { get; set; }

        public double CurrentMargin => GetMaxCurrentCriteria() - ActualCurrent;

        public double CurrentMarginInPercent => Percent(CurrentMargin, GetMaxCurrentCriteria());

        private SeriesElementModel Model => (SeriesElementModel)PinModel;

        public double GetVoltageParameter() => Model.VoltageParameter;

        public double GetResistorParameter() => Model.ResistanceParameter;

        public double GetMaxCurrentCriteria() => Model.MaxCurrentCriteria;

        public override bool IsPassCritieria()
        {
            return Within(ActualCurrent, GetMaxCurrentCriteria());
        }
    }
}
