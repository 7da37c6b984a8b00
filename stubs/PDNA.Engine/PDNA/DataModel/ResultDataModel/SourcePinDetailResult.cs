// Stand-in for the analyzer engine's PDNA.DataModel.ResultDataModel.SourcePinDetailResult: a source's pin with the
// current its terminal allows a pin.
namespace PDNA.DataModel.ResultDataModel
{
    public class SourcePinDetailResult : PinDetailResult
    {
        public double MaxPinCurrentCriteria { get; set; }

        public double GetMaxPinCurrentCriteria()
        {
            return MaxPinCurrentCriteria;
        }

        public bool IsPassCritieria => MaxPinCurrentCriteria == 0 || System.Math.Abs(PinResult.Current) <= MaxPinCurrentCriteria;
    }
}
