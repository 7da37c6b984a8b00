// Stand-in for the analyzer engine's PDNA.DataModel.ResultDataModel.PinDetailResult: a device's pin and the terminal
// it is on.
namespace PDNA.DataModel.ResultDataModel
{
    public class PinDetailResult
    {
        public CompPinResult CompPinResult { get; set; }

        public string Terminal { get; set; }

        public PinObjectResult PinResult { get; set; }
    }
}
