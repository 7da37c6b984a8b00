// Stand-in for the analyzer engine's PDNA.DataModel.ResultDataModel.SourceResult: a battery or a regulator's output.
namespace PDNA.DataModel.ResultDataModel
{
    public class SourceResult : CompPinResult
    {
        public double OutputVoltageSettings { get; set; }

        public double MaxCurrentCriteria { get; set; }

        public double MaxPinCurrentCriteria { get; set; }

        public double MaxGroundPinCurrentCriteria { get; set; }

        public double ActualOutputVoltage { get; set; }

        public double ActualOutputCurrent { get; set; }

        public double ActualMaxPinCurrent { get; set; }

        public double CurrentMargin => MaxCurrentCriteria - ActualOutputCurrent;

        public double CurrentMarginInPercent => Percent(CurrentMargin, MaxCurrentCriteria);

        public double PinCurrentMargin => MaxPinCurrentCriteria - ActualMaxPinCurrent;

        public double PinCurrentMarginInPercent => Percent(PinCurrentMargin, MaxPinCurrentCriteria);

        public double GetOutputVoltageSettings() => OutputVoltageSettings;

        public double GetMaxCurrentCriteria() => MaxCurrentCriteria;

        public double GetMaxPinCurrentCriteria() => MaxPinCurrentCriteria;

        public bool IsPassMaxCurrentCriteria() => Within(ActualOutputCurrent, MaxCurrentCriteria);

        public bool IsPassMaxPinCurrentCriteria() => Within(ActualMaxPinCurrent, MaxPinCurrentCriteria);

        public override bool IsPassCritieria()
        {
            return IsPassMaxCurrentCriteria() && IsPassMaxPinCurrentCriteria();
        }
    }
}
